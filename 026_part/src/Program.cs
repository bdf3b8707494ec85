/*
 * Holds four settings for a caller: an ini file path, a response media type, the path of a file
 * with response contents, and a debug flag. Each property stores and returns its value as given,
 * with no checks. Dispose follows the standard disposable pattern but releases nothing.
 */
using System;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal class Extension : IDisposable
{
    /// <summary>
    /// ini filepath
    /// @filepath: string, IN
    /// </summary>
    private string m_IniFilePath;

    /// <summary>
    /// response content type
    /// @media-type: string, IN/OUT
    /// </summary>
    private string m_ResponseMediaType;

    /// <summary>
    /// response contents
    /// @localpath: string, IN/OUT
    /// </summary>
    private string m_ResponseContentsFile;

    /// <summary>
    /// debug flag
    /// @isdebug: bool, IN/OUT
    /// </summary>
    private bool m_IsDebug;

    /// <summary>
    /// Every string starts as null and debug as false, so readers must handle null until a caller
    /// sets each property.
    /// </summary>
    public Extension()
    {
        // init variable.
        this.m_IniFilePath = null;
        this.m_ResponseMediaType = null;
        this.m_ResponseContentsFile = null;
        this.m_IsDebug = false;
    }

    /// <summary>
    /// Empty body, so disposing true or false has the same effect.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
    }

    public string IniFilePath
    {
        get
        {
            return m_IniFilePath;
        }
        set
        {
            m_IniFilePath = value;
        }
    }

    public string ResponseMediaType
    {
        get
        {
            return m_ResponseMediaType;
        }
        set
        {
            m_ResponseMediaType = value;
        }
    }


    public string ResponseContentsFile
    {
        get
        {
            return m_ResponseContentsFile;
        }
        set
        {
            m_ResponseContentsFile = value;
        }
    }

    public bool IsDebug
    {
        // The bool is marshalled as a single byte.
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return m_IsDebug;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            m_IsDebug = value;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        // Stops the garbage collector from running a finalizer for this object once it has been
        // disposed explicitly.
        GC.SuppressFinalize(this);
    }
}
