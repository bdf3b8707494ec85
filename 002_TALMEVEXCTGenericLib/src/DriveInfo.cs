/*
 * Lists the machine's logical drives for COM clients as short-indexed queries.
 * executionReadDriveInfo must run first: it stores a snapshot of System.IO.DriveInfo.GetDrives()
 * and each drive's first letter in two parallel arrays, which every other method indexes.
 * getInquiry opens a drive by that letter through MultiReader.dll, reads an inquiry string and
 * closes the handle.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace TALMEVEX.CTGenericLib
{
[ClassInterface(ClassInterfaceType.AutoDual)]
public class DriveInfo
{
	private System.IO.DriveInfo[] m_DriveList;
	private string[] m_driveLetterList;

	// from MultiReaderDLL.dllドキュメント
	[DllImport("MultiReader.dll")]
	private static extern int MR_Open(string drive); // ドライブへのパスをアスキー文字列として格納
	[DllImport("MultiReader.dll")]
	private static extern int MR_Close(int fileHandle);
	[DllImport("MultiReader.dll")]
	private static extern int MR_GET_Inquiry(int fileHandle, System.Text.StringBuilder buffer);

	public DriveInfo()
	{
	}

	public void executionReadDriveInfo()
	{
		// LogicalDrive情報取得メソッドed

		System.IO.DriveInfo[] driveList = System.IO.DriveInfo.GetDrives();
		// Calling again replaces the snapshot, so indexes follow the latest enumeration order.
		m_DriveList = driveList;
		m_driveLetterList = new string[driveList.GetLength(0)];

		// Driveのアルファベット情報を取得するためのループ
		for(int i=0; i<driveList.GetLength(0); i++)
		{
			string driveName = m_DriveList[i].Name;
			// Name is a root such as "D:\", so its first character gives the letter "D".
			m_driveLetterList[i] = driveName.Substring(0,1);
		}
		return;
	}


	public short getDriveListLength()
	{
		short count;

		// Count is narrowed to short to match the short indexes the other methods take.
		count = (short)m_DriveList.GetLength(0);

		return count;
	}

	/// <summary>
	/// These values are the codes COM callers receive from getDriveType.
	/// </summary>
	private enum DriveType : short
	{
		CDROM = 0,
		FIXED = 1,
		NETWORK = 2,
		NOROOTDIRECTORY = 3,
		RAM = 4,
		REMOVABLE = 5,
		UNKNOWN = 6
	}

	public string getDriveletter (short numberOfDrive)
	{

		if(numberOfDrive >= m_DriveList.GetLength(0))
		{
			throw new InvalidDataException();
		}

		// ドライブレターを取得(C:\とかの戻り値)
		string driveName = m_DriveList[numberOfDrive].Name;
		return driveName.Substring(0,1);
	}

	public short getDriveType (short numberOfDrive)
	{
		short driveTypeFlag;
		if(numberOfDrive >= m_DriveList.GetLength(0))
		{
			throw new InvalidDataException();
		}

		System.IO.DriveType driveType = m_DriveList[numberOfDrive].DriveType;

		// Each System.IO.DriveType maps to its code, e.g. Removable becomes 5; any value with no
		// branch falls back to FIXED (1).
		if(driveType == System.IO.DriveType.CDRom)			driveTypeFlag = (short)DriveType.CDROM;
		else if(driveType == System.IO.DriveType.Fixed)		driveTypeFlag = (short)DriveType.FIXED;
		else if(driveType == System.IO.DriveType.Network)	driveTypeFlag = (short)DriveType.NETWORK;
		else if(driveType == System.IO.DriveType.NoRootDirectory)		driveTypeFlag = (short)DriveType.NOROOTDIRECTORY;
		else if(driveType == System.IO.DriveType.Ram)		driveTypeFlag = (short)DriveType.RAM;
		else if(driveType == System.IO.DriveType.Removable)	driveTypeFlag = (short)DriveType.REMOVABLE;
		else if(driveType == System.IO.DriveType.Unknown)	driveTypeFlag = (short)DriveType.UNKNOWN;
		else														driveTypeFlag = (short)DriveType.FIXED;

		return driveTypeFlag;
	}

	public string getInquiry (short numberOfDrive)
	{
		int fileHandle;
		StringBuilder inquiryStringBuilder;
		string inquiryString;

		if(numberOfDrive >= m_DriveList.GetLength(0))
		{
			throw new InvalidDataException();
		}

		// ドライブからオープン(C:\とかのアルファベット)
		fileHandle = MR_Open(m_driveLetterList[numberOfDrive]);
		// The builder's capacity sets the size of the buffer marshaled to MR_GET_Inquiry.
		inquiryStringBuilder = new StringBuilder(63);
		MR_GET_Inquiry(fileHandle, inquiryStringBuilder);
		inquiryString = inquiryStringBuilder.ToString();
		// The handle opened above is closed before the text is returned.
		MR_Close(fileHandle);

		return inquiryString;
	}
}}
