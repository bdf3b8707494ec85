/*
 * Pairs an event message kind with its IPC payload data.
 */
using ZENROTIX.IPC;

namespace ZENROTIX.Controller.ManageQueue {
	public struct TEventIPC {
		public EvtMsg messageID;
		public TIpcData IpcData;
	}
}
