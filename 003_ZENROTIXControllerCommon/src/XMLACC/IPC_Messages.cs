// IPC messages exchanged with the other modules: IPC_xxxx = IPC_Header + IPC_Body_xxxx, NQA2XML_xxxx = NQA header
// list. Element names are the member names without the m_F / m_V prefix.
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    public class IPC_2351
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_2351")] public IPC_Body_2351 m_FIPC_Body_2351;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_2351()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_2351 = new IPC_Body_2351();
        }
    }

    public class IPC_2352
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_2352")] public IPC_Body_2352 m_FIPC_Body_2352;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_2352()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_2352 = new IPC_Body_2352();
        }
    }

    public class IPC_3200
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3200")] public IPC_Body_3200 m_FIPC_Body_3200;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_3200()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3200 = new IPC_Body_3200();
        }
    }

    public class IPC_3201
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3201")] public IPC_Body_3201 m_FIPC_Body_3201;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_3201()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3201 = new IPC_Body_3201();
        }
    }

    public class IPC_3227
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3227")] public IPC_Body_3227 m_FIPC_Body_3227;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_3227()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3227 = new IPC_Body_3227();
        }
    }

    public class IPC_3230
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3230")] public IPC_Body_3230 m_FIPC_Body_3230;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_3230()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3230 = new IPC_Body_3230();
        }
    }

    public class IPC_3251
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3251")] public IPC_Body_3251 m_FIPC_Body_3251;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_3251()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3251 = new IPC_Body_3251();
        }
    }

    public class IPC_3252
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3252")] public IPC_Body_3252 m_FIPC_Body_3252;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_3252()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3252 = new IPC_Body_3252();
        }
    }

    public class IPC_3253
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3253")] public IPC_Body_3253 m_FIPC_Body_3253;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_3253()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3253 = new IPC_Body_3253();
        }
    }

    public class IPC_3B00
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3B00")] public IPC_Body_3B00 m_FIPC_Body_3B00;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_3B00()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3B00 = new IPC_Body_3B00();
        }
    }

    public class IPC_3B05
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3B05")] public IPC_Body_3B05 m_FIPC_Body_3B05;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_3B05()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3B05 = new IPC_Body_3B05();
        }
    }

    public class IPC_3B08
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3B08")] public IPC_Body_3B08 m_FIPC_Body_3B08;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_3B08()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3B08 = new IPC_Body_3B08();
        }
    }

    public class IPC_3B09
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3B09")] public IPC_Body_3B09 m_FIPC_Body_3B09;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_3B09()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3B09 = new IPC_Body_3B09();
        }
    }

    public class IPC_3B0A
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3B0A")] public IPC_Body_3B0A m_FIPC_Body_3B0A;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_3B0A()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3B0A = new IPC_Body_3B0A();
        }
    }

    public class IPC_3B21
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3B21")] public IPC_Body_3B21 m_FIPC_Body_3B21;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_3B21()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3B21 = new IPC_Body_3B21();
        }
    }

    public class IPC_3C00
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3C00")] public IPC_Body_3C00 m_FIPC_Body_3C00;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_3C00()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3C00 = new IPC_Body_3C00();
        }
    }

    public class IPC_3C02
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3C02")] public IPC_Body_3C02 m_FIPC_Body_3C02;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_3C02()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3C02 = new IPC_Body_3C02();
        }
    }

    public class IPC_3C03
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3C03")] public IPC_Body_3C03 m_FIPC_Body_3C03;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_3C03()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3C03 = new IPC_Body_3C03();
        }
    }

    public class IPC_3C04
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3C04")] public IPC_Body_3C04 m_FIPC_Body_3C04;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_3C04()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3C04 = new IPC_Body_3C04();
        }
    }

    public class IPC_4300
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_4300")] public IPC_Body_4300 m_FIPC_Body_4300;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_4300()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_4300 = new IPC_Body_4300();
        }
    }

    public class IPC_4301
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_4301")] public IPC_Body_4301 m_FIPC_Body_4301;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_4301()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_4301 = new IPC_Body_4301();
        }
    }

    public class IPC_4302
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_4302")] public IPC_Body_4302 m_FIPC_Body_4302;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_4302()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_4302 = new IPC_Body_4302();
        }
    }

    public class IPC_4303
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_4303")] public IPC_Body_4303 m_FIPC_Body_4303;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_4303()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_4303 = new IPC_Body_4303();
        }
    }

    public class IPC_4305
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_4305")] public IPC_Body_4305 m_FIPC_Body_4305;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_4305()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_4305 = new IPC_Body_4305();
        }
    }

    public class IPC_4307
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_4307")] public IPC_Body_4307 m_FIPC_Body_4307;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_4307()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_4307 = new IPC_Body_4307();
        }
    }

    public class IPC_7001
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_7001")] public IPC_Body_7001 m_FIPC_Body_7001;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_7001()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_7001 = new IPC_Body_7001();
        }
    }

    public class IPC_7004
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_7004")] public IPC_Body_7004 m_FIPC_Body_7004;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_7004()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_7004 = new IPC_Body_7004();
        }
    }

    public class IPC_8006
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_8006")] public IPC_Body_8006 m_FIPC_Body_8006;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_8006()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_8006 = new IPC_Body_8006();
        }
    }

    public class IPC_B301
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_B301")] public IPC_Body_B301 m_FIPC_Body_B301;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_B301()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_B301 = new IPC_Body_B301();
        }
    }

    public class IPC_B302
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_B302")] public IPC_Body_B302 m_FIPC_Body_B302;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_B302()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_B302 = new IPC_Body_B302();
        }
    }

    public class IPC_B305
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_B305")] public IPC_Body_B305 m_FIPC_Body_B305;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_B305()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_B305 = new IPC_Body_B305();
        }
    }

    public class IPC_B306
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_B306")] public IPC_Body_B306 m_FIPC_Body_B306;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_B306()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_B306 = new IPC_Body_B306();
        }
    }

    public class IPC_B307
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_B307")] public IPC_Body_B307 m_FIPC_Body_B307;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_B307()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_B307 = new IPC_Body_B307();
        }
    }

    public class IPC_B308
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_B308")] public IPC_Body_B308 m_FIPC_Body_B308;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_B308()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_B308 = new IPC_Body_B308();
        }
    }

    public class IPC_Body_2321
    {
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_2330
    {
        [XmlElement("Order_ID")] public string m_FOrder_ID;
        [XmlElement("Request")] public uint m_FRequest;
        [XmlElement("Result")] public uint m_FResult;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_2351
    {
        [XmlElement("Order_Number")] public uint m_FOrder_Number;
        [XmlElement("Request")] public uint m_FRequest;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_2352
    {
        [XmlElement("Order_Number")] public uint m_FOrder_Number;
        [XmlElement("Result")] public uint m_FResult;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_3001
    {
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_3200
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_3201
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlElement("Printers_State")] public List<Printers_State> m_VPrinters_State;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_Body_3201()
        {
            m_VPrinters_State = new List<Printers_State>();
        }
    }

    public class IPC_Body_3227
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlElement("Reserved_Order")] public uint m_FReserved_Order;
        [XmlElement("Under_Development")] public uint m_FUnder_Development;
        [XmlElement("ExhaustTime")] public List<uint> m_VExhaustTime;
        [XmlElement("StatusMessage")] public string m_FStatusMessage;
        [XmlElement("Concerned_Order_No")] public List<uint> m_VConcerned_Order_No;
        [XmlElement("Reserve_Order_Status")] public List<uint> m_VReserve_Order_Status;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_Body_3227()
        {
            m_VExhaustTime = new List<uint>();
            m_VConcerned_Order_No = new List<uint>();
            m_VReserve_Order_Status = new List<uint>();
        }
    }

    public class IPC_Body_3230
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlElement("Order_ID")] public string m_FOrder_ID;
        [XmlElement("Request")] public uint m_FRequest;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    // The POS connector's order answer (IPC_Body_3C54) handed on to the input controller.
    public class IPC_Body_3251 : IPC_Body_3C54
    {
    }

    public class IPC_Body_3252
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlElement("Order_Number")] public uint m_FOrder_Number;
        [XmlElement("Order_Type")] public uint m_FOrder_Type;
        [XmlElement("Film_Type")] public uint m_FFilm_Type;
        [XmlElement("Film_Size")] public uint m_FFilm_Size;
        [XmlElement("Input_Media_Type")] public uint m_FInput_Media_Type;
        [XmlElement("Print_Channel_Number")] public uint m_FPrint_Channel_Number;
        [XmlElement("Print_Counts")] public uint m_FPrint_Counts;
        [XmlElement("Requested_Index_Counts")] public uint m_FRequested_Index_Counts;
        [XmlElement("Output_Media_Type")] public uint m_FOutput_Media_Type;
        [XmlElement("Media_Output_Counts")] public uint m_FMedia_Output_Counts;
        [XmlElement("Index_Print_YMD")] public List<string> m_VIndex_Print_YMD;
        [XmlElement("Output_Print")] public uint m_FOutput_Print;
        [XmlElement("Output_Index_Print")] public uint m_FOutput_Index_Print;
        [XmlElement("Output_Media")] public uint m_FOutput_Media;
        [XmlElement("Customer_Last_Name")] public List<string> m_VCustomer_Last_Name;
        [XmlElement("Customer_First_Name")] public List<string> m_VCustomer_First_Name;
        [XmlElement("Special_Instruction")] public List<string> m_VSpecial_Instruction;
        [XmlElement("Judge_Method")] public uint m_FJudge_Method;
        [XmlElement("Request")] public uint m_FRequest;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_Body_3252()
        {
            m_VIndex_Print_YMD = new List<string>();
            m_VCustomer_Last_Name = new List<string>();
            m_VCustomer_First_Name = new List<string>();
            m_VSpecial_Instruction = new List<string>();
        }
    }

    public class IPC_Body_3A02
    {
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_3A04
    {
        [XmlElement("Mode")] public List<uint> m_VMode;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_Body_3A04()
        {
            m_VMode = new List<uint>();
        }
    }

    public class IPC_Body_3A06
    {
        [XmlElement("JobID")] public string m_FJobID;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_3A07
    {
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_3B00
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlElement("Result")] public uint m_FResult;
        [XmlElement("AllPrinterInfo_Xml_Path")] public List<string> m_VAllPrinterInfo_Xml_Path;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_Body_3B00()
        {
            m_VAllPrinterInfo_Xml_Path = new List<string>();
        }
    }

    public class IPC_Body_3B05
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlElement("Result")] public uint m_FResult;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_3B08
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlElement("Result")] public uint m_FResult;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_3B09
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlElement("Result")] public uint m_FResult;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_3B0A
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlElement("Request")] public uint m_FRequest;
        [XmlElement("Result")] public uint m_FResult;
        [XmlElement("Reason")] public uint m_FReason;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_3B21
    {
        [XmlElement("Result")] public uint m_FResult;
        [XmlElement("EZSM_URL")] public string m_FEZSM_URL;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_3C00
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlElement("Change_Setting_Node")] public List<Change_Setting_Node> m_VChange_Setting_Node;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_Body_3C00()
        {
            m_VChange_Setting_Node = new List<Change_Setting_Node>();
        }
    }

    public class IPC_Body_3C02
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlElement("End_Mode")] public uint m_FEnd_Mode;
        [XmlElement("Defrag_Setting")] public uint m_FDefrag_Setting;
        [XmlElement("End_BackupPath")] public List<string> m_VEnd_BackupPath;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_Body_3C02()
        {
            m_VEnd_BackupPath = new List<string>();
        }
    }

    public class IPC_Body_3C03
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_3C04
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlElement("End_Mode")] public uint m_FEnd_Mode;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_3C50
    {
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_3C51
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_3C52
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_3C53
    {
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_4300
    {
        [XmlElement("Order_ID")] public string m_FOrder_ID;
        [XmlElement("Piece_ID")] public uint m_FPiece_ID;
        [XmlElement("Result")] public uint m_FResult;
        [XmlElement("Reason")] public uint m_FReason;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_4301
    {
        [XmlElement("Cancel_Order")] public List<Cancel_Order> m_VCancel_Order;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_Body_4301()
        {
            m_VCancel_Order = new List<Cancel_Order>();
        }
    }

    public class IPC_Body_4302
    {
        [XmlElement("Order_ID")] public string m_FOrder_ID;
        [XmlElement("Piece_ID")] public uint m_FPiece_ID;
        [XmlElement("ReplyNum")] public int m_FReplyNum;
        [XmlElement("ReplyAllNum")] public int m_FReplyAllNum;
        [XmlElement("Print_Info")] public Print_Info m_FPrint_Info;
        [XmlElement("OnePassPrintNo")] public List<uint> m_VOnePassPrintNo;
        [XmlElement("SaveGuiInfoOnlySW")] public List<uint> m_VSaveGuiInfoOnlySW;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_Body_4302()
        {
            m_FPrint_Info = new Print_Info();
            m_VOnePassPrintNo = new List<uint>();
            m_VSaveGuiInfoOnlySW = new List<uint>();
        }
    }

    public class IPC_Body_4303
    {
        [XmlElement("Order_ID")] public string m_FOrder_ID;
        [XmlElement("Reason")] public uint m_FReason;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_4305
    {
        [XmlElement("Order_ID")] public string m_FOrder_ID;
        [XmlElement("Piece_ID")] public uint m_FPiece_ID;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_4307
    {
        [XmlElement("Order_ID")] public string m_FOrder_ID;
        [XmlElement("Piece_ID")] public uint m_FPiece_ID;
        [XmlElement("Frame_No")] public uint m_FFrame_No;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_7001
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlElement("XMLFilePath")] public List<string> m_VXMLFilePath;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_Body_7001()
        {
            m_VXMLFilePath = new List<string>();
        }
    }

    public class IPC_Body_7004
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlElement("XMLFilePath")] public List<string> m_VXMLFilePath;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_Body_7004()
        {
            m_VXMLFilePath = new List<string>();
        }
    }

    public class IPC_Body_8006
    {
        [XmlElement("ScannerStatus_8006")] public ScannerStatus_8006 m_FScannerStatus_8006;
        [XmlElement("T15Status_8006")] public T15Status_8006 m_FT15Status_8006;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_Body_8006()
        {
            m_FScannerStatus_8006 = new ScannerStatus_8006();
            m_FT15Status_8006 = new T15Status_8006();
        }
    }

    public class IPC_Body_A006
    {
        [XmlElement("JobID")] public string m_FJobID;
        [XmlElement("Status")] public uint m_FStatus;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_A007
    {
        [XmlElement("Result")] public uint m_FResult;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_A009
    {
        [XmlElement("Action")] public uint m_FAction;
        [XmlElement("ErrorCode")] public uint m_FErrorCode;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_A308
    {
        [XmlElement("JobID")] public string m_FJobID;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_A30A
    {
        [XmlElement("JobID")] public string m_FJobID;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_A30C
    {
        [XmlElement("JobID")] public string m_FJobID;
        [XmlElement("FrameNo")] public uint m_FFrameNo;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_A30D
    {
        [XmlElement("JobID")] public string m_FJobID;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_A30E
    {
        [XmlElement("JobID")] public string m_FJobID;
        [XmlElement("FrameNo")] public uint m_FFrameNo;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_B301
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlElement("Printers_Info")] public Printers_Info m_FPrinters_Info;
        [XmlElement("Result")] public uint m_FResult;
        [XmlElement("AllPrinterInfo_Xml_Path")] public List<string> m_VAllPrinterInfo_Xml_Path;
        [XmlElement("PaperChangeFlg")] public List<uint> m_VPaperChangeFlg;
        [XmlElement("BeforePaperName")] public List<string> m_VBeforePaperName;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_Body_B301()
        {
            m_FPrinters_Info = new Printers_Info();
            m_VAllPrinterInfo_Xml_Path = new List<string>();
            m_VPaperChangeFlg = new List<uint>();
            m_VBeforePaperName = new List<string>();
        }
    }

    public class IPC_Body_B302
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlElement("Change_Content")] public List<Change_Content> m_VChange_Content;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_Body_B302()
        {
            m_VChange_Content = new List<Change_Content>();
        }
    }

    public class IPC_Body_B305
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlElement("Request")] public uint m_FRequest;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_B306
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlElement("Printers_Info")] public Printers_Info m_FPrinters_Info;
        [XmlElement("Result")] public uint m_FResult;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_Body_B306()
        {
            m_FPrinters_Info = new Printers_Info();
        }
    }

    public class IPC_Body_B307
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlElement("status")] public uint m_Fstatus;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_B309
    {
        [XmlElement("Type")] public uint m_FType;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_B30A
    {
        [XmlElement("Request")] public uint m_FRequest;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_B321
    {
        [XmlElement("EZSM_URL")] public string m_FEZSM_URL;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_C302
    {
        [XmlElement("Result")] public uint m_FResult;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class IPC_Body_C304
    {
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// One printer's state in the 3201 message.
    /// </summary>
    public class Printers_State
    {
        [XmlElement("IPAddress")] public List<string> m_VIPAddress;
        [XmlElement("State")] public uint m_FState;
        [XmlElement("Presence_Magazine")] public List<Presence_Magazine> m_VPresence_Magazine;
        [XmlElement("IsProPrinter")] public List<uint> m_VIsProPrinter;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public Printers_State()
        {
            m_VIPAddress = new List<string>();
            m_VPresence_Magazine = new List<Presence_Magazine>();
            m_VIsProPrinter = new List<uint>();
        }
    }

    /// <summary>
    /// One magazine of a printer: presence, paper name, width, surface and paper left.
    /// </summary>
    public class Presence_Magazine
    {
        [XmlElement("Presence")] public uint m_FPresence;
        [XmlElement("PaperName")] public List<string> m_VPaperName;
        [XmlElement("PaperWidth")] public uint m_FPaperWidth;
        [XmlElement("Surface")] public List<uint> m_VSurface;
        [XmlElement("PaperRemain")] public uint m_FPaperRemain;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public Presence_Magazine()
        {
            m_VPaperName = new List<string>();
            m_VSurface = new List<uint>();
        }
    }

    /// <summary>
    /// Name of a changed setting node (3C00).
    /// </summary>
    public class Change_Setting_Node
    {
        [XmlElement("Node_Name")] public List<string> m_VNode_Name;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public Change_Setting_Node()
        {
            m_VNode_Name = new List<string>();
        }
    }

    /// <summary>
    /// Name of a changed setting node (B302).
    /// </summary>
    public class Change_Content
    {
        [XmlElement("Node_Name")] public List<string> m_VNode_Name;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public Change_Content()
        {
            m_VNode_Name = new List<string>();
        }
    }

    /// <summary>
    /// An order to cancel (4301).
    /// </summary>
    public class Cancel_Order
    {
        [XmlElement("Order_ID")] public string m_FOrder_ID;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// Scanner status of the 8006 message.
    /// </summary>
    public class ScannerStatus_8006
    {
        [XmlElement("OperationStatus")] public uint m_FOperationStatus;
        [XmlElement("ModeChange")] public List<uint> m_VModeChange;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public ScannerStatus_8006()
        {
            m_VModeChange = new List<uint>();
        }
    }

    /// <summary>
    /// Film processor status of the 8006 message.
    /// </summary>
    public class T15Status_8006
    {
        [XmlElement("OperationStatus")] public uint m_FOperationStatus;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class NQA2XML_3A05
    {
        [XmlElement("IPC_Header_NQA")] public List<IPC_Header_NQA> m_VIPC_Header_NQA;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public NQA2XML_3A05()
        {
            m_VIPC_Header_NQA = new List<IPC_Header_NQA>();
        }
    }

    public class NQA2XML_A309
    {
        [XmlElement("IPC_Header_NQA")] public List<IPC_Header_NQA> m_VIPC_Header_NQA;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public NQA2XML_A309()
        {
            m_VIPC_Header_NQA = new List<IPC_Header_NQA>();
        }
    }
}
