// Stand-in for EventViewer, the NVR client's native event-viewer window (the maker's DLL, not
// available here). It keeps the camera events it is given and lists them in a window that the
// client opens with ShowEventViewer; IsShowEventViewer tells whether that window is shown.
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

public static class EventViewer
{
    /// <summary>One kept event, as InsertEventMsg received it.</summary>
    class EventMsg
    {
        public int EventType;   // 1 motion, 2 sensor, 4 alarm
        public string Server;
        public string Camera;
        public string Time;
        public string Text;
    }

    static readonly List<EventMsg> events = new List<EventMsg>();
    static Form form;
    static ListView list;

    /// <summary>1 while the viewer window is shown, else 0.</summary>
    public static int IsShowEventViewer()
    {
        return form != null && !form.IsDisposed && form.Visible ? 1 : 0;
    }

    public static void InsertEventMsg(int eventType, string server, string camera, string time, byte[] text, int len)
    {
        EventMsg m = new EventMsg();
        m.EventType = eventType;
        m.Server = server;
        m.Camera = camera;
        m.Time = time;
        m.Text = text == null ? "" : Encoding.UTF8.GetString(text, 0, Math.Max(0, Math.Min(len, text.Length)));
        lock (events)
            events.Add(m);

        if (IsShowEventViewer() == 1)
        {
            if (list.InvokeRequired)
                list.BeginInvoke(new Action<EventMsg>(AddItem), m);
            else
                AddItem(m);
        }
    }

    /// <summary>Shows the viewer window with every event kept so far (creates it on first use).</summary>
    public static void ShowEventViewer()
    {
        if (form == null || form.IsDisposed)
        {
            form = new Form();
            form.Text = "Event Viewer";
            form.Width = 640;
            form.Height = 320;
            list = new ListView();
            list.Dock = DockStyle.Fill;
            list.View = View.Details;
            list.FullRowSelect = true;
            list.Columns.Add("Time", 150);
            list.Columns.Add("Server", 110);
            list.Columns.Add("Camera", 110);
            list.Columns.Add("Event", 70);
            list.Columns.Add("Text", 180);
            form.Controls.Add(list);
            lock (events)
                foreach (EventMsg m in events)
                    AddItem(m);
        }
        form.Show();
        form.BringToFront();
    }

    static void AddItem(EventMsg m)
    {
        string kind = m.EventType == 2 ? "Sensor" : m.EventType == 4 ? "Alarm" : "Motion";
        list.Items.Insert(0, new ListViewItem(new string[] { m.Time, m.Server, m.Camera, kind, m.Text }));
    }
}
