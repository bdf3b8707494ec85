/*
 * Stand-in for the system's error/attention module, the program that shows the ZENROTIX controller's
 * error and attention screens and reports the button the operator pressed. There is no operator here:
 * each attention is answered at once.
 * The controller's boot waits until this module's IPC name (registry Common\ErrorModule\InstallInfo
 * IpcName) accepts a sender (016 MainControl.MessageSystemStartCheck). An attention is IPC 0x1001 naming
 * an ErrorOccur XML file (003 CtrlCommon.sendIpcErrAttn); the answer is 0x7001 naming that file with its
 * ReleaseButton set (016 MainControl.IpcRxFunc7001 releases the waiting thread by MainNumber, "FirstButton"
 * being the positive answer). The button is the first one the attention offers (FirstButton..FifthButton),
 * "FirstButton" when it offers none; an argument <MainNumber>=<Button> (e.g. 10001=SecondButton) answers
 * that attention with that button instead. The answer goes to the 0x1001's reply name, else to the
 * controller's IPC name. 0x1002 clears an attention: nothing is shown, so it is only logged.
 * The program ends once the controller, seen before, is gone.
 */
using System;
using System.Collections.Generic;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.IPC;
using ZENROTIX.Stubs.Peers;

namespace ZENROTIX.Stubs.ErrorModule
{
    public static class Program
    {
        static readonly Dictionary<uint, string> s_answers = new Dictionary<uint, string>();

        public static int Main(string[] args)
        {
            Peer.Role = "ErrorModule";
            foreach (string arg in args)
            {
                string[] pair = arg.Split('=');
                uint mainNumber;
                if (pair.Length != 2 || !uint.TryParse(pair[0], out mainNumber))
                {
                    Console.Error.WriteLine("usage: ErrorModule.exe [<MainNumber>=<Button> ...]");
                    return 2;
                }
                s_answers[mainNumber] = pair[1];
            }
            Dictionary<uint, TALMEVEX_IPC_CALLBACK> handlers = new Dictionary<uint, TALMEVEX_IPC_CALLBACK>();
            handlers[0x1001] = OnAttention;
            handlers[0x1002] = OnClear;
            if (!Peer.Serve(Peer.IpcName(@"Common\ErrorModule"), handlers))
            {
                return 1;
            }
            Peer.RunWhileController();
            return 0;
        }

        static int OnAttention(object obj)
        {
            TIpcData ipc = (TIpcData)obj;
            IPC_1001 request = Peer.Read<IPC_1001>(obj);
            foreach (string path in request.m_FIPC_Body_1001.m_VXMLFilePath)
            {
                ErrorOccur occur;
                if (!XmlAccess.XMLFile2Struct(path, out occur))
                {
                    Peer.Log("attention file unreadable: " + path);
                    continue;
                }
                string button = Answer(occur);
                occur.m_VReleaseButton.Clear();
                occur.m_VReleaseButton.Add(button);
                XmlAccess.XMLStruct2File(occur, path);
                Peer.Log("attention " + occur.m_FMainNumber + "/" + occur.m_FSubNumber + " answered " + button);

                IPC_7001 answer = new IPC_7001();
                answer.m_FIPC_Header.m_FMessageID = "0x7001";
                answer.m_FIPC_Body_7001.m_FTalmevexXMLVersion = 1;
                answer.m_FIPC_Body_7001.m_VXMLFilePath.Add(path);
                Peer.Send(string.IsNullOrEmpty(ipc.ReplyName) ? Peer.Controller : ipc.ReplyName, 0x7001, Peer.Xml(answer), null);
            }
            return 1;
        }

        /// <summary>The button of the attention's answer: the one given for its main number, else the first it offers.</summary>
        static string Answer(ErrorOccur occur)
        {
            string button;
            if (s_answers.TryGetValue(occur.m_FMainNumber, out button))
            {
                return button;
            }
            List<string>[] offered = { occur.m_VFirstButton, occur.m_VSecondButton, occur.m_VThirdButton, occur.m_VFourthButton, occur.m_VFifthButton };
            string[] names = { "FirstButton", "SecondButton", "ThirdButton", "FourthButton", "FifthButton" };
            for (int i = 0; i < offered.Length; i++)
            {
                if (offered[i].Count > 0)
                {
                    return names[i];
                }
            }
            return names[0];
        }

        static int OnClear(object obj)
        {
            IPC_1002 request = Peer.Read<IPC_1002>(obj);
            Peer.Log("attention cleared: " + string.Join(", ", request.m_FIPC_Body_1002.m_VXMLFilePath));
            return 1;
        }
    }
}
