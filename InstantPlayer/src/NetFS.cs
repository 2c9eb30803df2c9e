using System;
using InstantPlay;

namespace InstantPlayer.NetFS
{
    /// <summary>
    /// The recorder's store read over the relay (remote mode): the request methods send a
    /// command through NetCmd, and the replies come back through the events, raised on the relay's
    /// thread. Cameras go as two digits and times as the recorder's local time yyyyMMddHHmmss.
    ///   3001 / 3002  open / close            -> Event_Open ("Open" / "Close")
    ///   3101 / 3102 / 3103  open / reopen / close a camera -> Event_OpenCamera ("Open" / "Close")
    ///   3104 days of a month                 -> Event_ResponseDaysInfo (one char per day)
    ///   3105 minutes of a day                -> Event_Response1DayMinutesInfo (1440 chars)
    ///   3106 / 3107 / 3108  the frame at a time / after it / before it -> NetCmd's recorded
    ///        frames; 3022 / 3023 / 3033 nothing there, 3032 camera not open -> Event_ReadDataStatus
    ///   3109 event search -> Event_EventCounts (boxed count); 3110 the rows with thumbnails ->
    ///        Event_EventData, one per row; 3111 cancel -> Event_EventCancelResult
    /// </summary>
    public class NetFS
    {
        private NetCmd netCmd;

        public event EventHandler Event_Open;
        public event EventHandler Event_OpenCamera;
        public event EventHandler Event_ResponseMonthInfo;
        public event EventHandler Event_ResponseDaysInfo;
        public event EventHandler Event_Response1DayMinutesInfo;
        public event EventHandler Event_ResponseHoursInfo;
        public event EventHandler Event_EventCounts;
        public event EventHandler Event_EventData;
        public event EventHandler Event_EventCancelResult;
        public event EventHandler Event_ReadDataStatus;

        /// <summary>
        /// Where a time was recorded twice, true reads the later recording.
        /// </summary>
        public bool OverlapTime { get; set; }

        public NetFS(NetCmd cmd)
        {
            netCmd = cmd;
            netCmd.Event_RecvCommandData += new EventHandler(netCmd_Event_RecvCommandData);
        }

        public void Open() { netCmd.Send_RelayCommand("3001"); }
        public void Close() { netCmd.Send_RelayCommand("3002"); }
        public void OpenCamera(int camNo) { netCmd.Send_RelayCommand("3101" + camNo.ToString("00")); }
        public void ReOpenCamera(int camNo) { netCmd.Send_RelayCommand("3102" + camNo.ToString("00")); }
        public void CloseCamera(int camNo) { netCmd.Send_RelayCommand("3103" + camNo.ToString("00")); }

        public void RequestDaysInfo(int camNo, int year, int month)
        {
            netCmd.Send_RelayCommand(string.Format("3104{0:00},{1},{2}", camNo, year, month));
        }

        public void Request1DayMinutesInfo(int camNo, int year, int month, int day)
        {
            netCmd.Send_RelayCommand(string.Format("3105{0:00},{1},{2},{3}", camNo, year, month, day));
        }

        /// <summary>
        /// The frame at dt, or the first after it that day, reading the later recording when
        /// OverlapTime is set.
        /// </summary>
        public void RequestData(int camNo, DateTime dt)
        {
            netCmd.Send_RelayCommand(string.Format("3106{0:00},{1:yyyyMMddHHmmss},{2}", camNo, dt, OverlapTime ? 1 : 0));
        }

        public void RequestNextData(int camNo, DateTime dt)
        {
            netCmd.Send_RelayCommand(string.Format("3107{0:00},{1:yyyyMMddHHmmss}", camNo, dt));
        }

        public void RequestPrevData(int camNo, DateTime dt)
        {
            netCmd.Send_RelayCommand(string.Format("3108{0:00},{1:yyyyMMddHHmmss}", camNo, dt));
        }

        public void RequestEventInfo(int camNo, DateTime dt, int startHour, int endHour)
        {
            netCmd.Send_RelayCommand(string.Format("3109{0:00},{1:yyyyMMdd},{2},{3}", camNo, dt, startHour, endHour));
        }

        public void RequestEventDataWithImage(int camNo) { netCmd.Send_RelayCommand("3110" + camNo.ToString("00")); }
        public void RequestEventCancel(int camNo) { netCmd.Send_RelayCommand("3111" + camNo.ToString("00")); }

        void netCmd_Event_RecvCommandData(object sender, EventArgs e)
        {
            NetCmdEventArgs args = (NetCmdEventArgs)e;
            EventHandler handler = null;
            object from = this;
            switch (args.Cmd)
            {
                case 3001:
                    handler = Event_Open; from = "Open"; break;
                case 3002:
                    handler = Event_Open; from = "Close"; break;
                case 3101:
                case 3102:
                    handler = Event_OpenCamera; from = args.strPacket == "1" ? "Open" : "Close"; break;
                case 3103:
                    handler = Event_OpenCamera; from = "Close"; break;
                case 3104:
                    if (Event_ResponseDaysInfo != null)
                        Event_ResponseDaysInfo(this, Info(args, 1));
                    return;
                case 3105:
                    if (Event_Response1DayMinutesInfo != null)
                        Event_Response1DayMinutesInfo(this, Info(args, 1440));
                    return;
                case 3022:
                case 3023:
                case 3032:
                case 3033:
                    handler = Event_ReadDataStatus;
                    from = string.Format("ReadData {0} camera {1}", args.Cmd, args.strPacket);
                    break;
                case 3109:
                    int count = 0;
                    int.TryParse(args.strPacket, out count);
                    handler = Event_EventCounts; from = count; break;
                case 3110:
                    handler = Event_EventData; break;
                case 3111:
                    handler = Event_EventCancelResult; break;
            }
            if (handler != null)
                handler(from, args);
        }

        static NetFSEventArgs Info(NetCmdEventArgs args, int minSize)
        {
            NetFSEventArgs info = new NetFSEventArgs();
            info.data = args.strPacket;
            info.size = args.strPacket.Length;
            info.bSuccess = info.size >= minSize;
            return info;
        }
    }

    public class NetFSEventArgs : EventArgs
    {
        public string data;
        public int size;
        public bool bSuccess;
    }
}
