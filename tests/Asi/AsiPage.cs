using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using AsiExtensionCtrl;
using SysManHost;
using TCatSysManagerLib;
using TwinCAT.Ads;
using Xunit;

namespace Tests.Asi
{
    /// <summary>
    /// The AS-i page as the host shows it: an EL6201 box that the host example's ExtensionHost adds
    /// under an EtherCAT master, with its control PDO variables and the extension that serves it,
    /// the stand-in terminal seeded from the shipped seed file and answering its command objects.
    /// </summary>
    public sealed class AsiPage : IDisposable
    {
        public const string Master = "127.0.0.1.2.1";
        public const int Terminal = 1001;
        public const string Image = "127.0.0.1.1.1";
        public const int ImagePort = 300;
        public const long ImageGroup = 0xF031;

        public readonly ExtensionHost Host = new ExtensionHost(typeof(AsiExtension).Assembly);
        public readonly TcSmTreeItem Box;
        public readonly AsiExtensionCtrl.ExtensionPP Page = new AsiExtensionCtrl.ExtensionPP();
        public readonly Form Form = new Form();
        public readonly List<string> Answered = new List<string>();
        private readonly Timer answer = new Timer { Interval = 50 };

        public AsiPage(bool linkedProtectedMode = false)
        {
            // The host adds the EtherCAT master (Master, the target's net id with 2 in the fifth
            // byte), the EL6201 box at 1001 with its control variables in the target's process
            // image (port 300, 0xF031) and attaches the terminal's firmware; the seed file first.
            Host.Log += message => throw new InvalidOperationException(message);
            AmsRouter.LoadSeedFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EL6201-seed.txt"));
            Box = (TcSmTreeItem)Host.AddAsiMaster();
            if (linkedProtectedMode)
            {
                ((TcSmTreeItem)Host.SysMan.LookupTreeItem("TIID").CreateChild("Task")).AddVar(0, "GoProtected");
                Host.SysMan.LinkVariables(Box.get_Var(1, 4).PathName, "TIID^Task^Inputs^GoProtected");
            }
            Page.Dock = DockStyle.Fill;
            Form.ClientSize = new System.Drawing.Size(1200, 700);
            Form.Controls.Add(Page);
            Form.Show();
            Page.Init2(Host.SysMan, Box, Host.Extension(Box), true, false, 0x409);
            // Message boxes are answered Yes (OK) as a user would, and their captions kept.
            answer.Tick += (s, e) =>
            {
                foreach (Form f in new ArrayList(Application.OpenForms))
                    if (f.Modal && !(f is WaitForm) && !(f is SlaveInfoForm))
                    {
                        Answered.Add(f.Text);
                        f.DialogResult = DialogResult.Yes;
                    }
            };
            answer.Start();
        }

        public void Dispose()
        {
            answer.Dispose();
            Form.Dispose();
        }

        public T Get<T>(string field)
        {
            return Helpers.Field<T>(Page, field);
        }

        /// <summary>A handler of the page, called as its control calls it.</summary>
        public void Click(string handler)
        {
            Helpers.Click(Page, handler, Page);
        }

        public SlaveProcessDataControl2 Tile(int tag)
        {
            return Get<SlaveProcessDataControl2[]>("m_SlaveTiles")[tag];
        }

        public static long Sdo(int index, int subIndex, bool completeAccess = false)
        {
            return ((long)index << 16) | (long)subIndex | (completeAccess ? 0x100 : 0);
        }

        public static byte[] Read(string netId, int port, long group, long offset, int length)
        {
            using (TcAdsClient client = new TcAdsClient())
            {
                client.Connect(netId, port);
                AdsStream stream = new AdsStream(length);
                byte[] data = new byte[client.Read(group, offset, stream)];
                Array.Copy(stream.GetBuffer(), data, data.Length);
                return data;
            }
        }

        public static void Write(string netId, int port, long group, long offset, params byte[] data)
        {
            using (TcAdsClient client = new TcAdsClient())
            {
                client.Connect(netId, port);
                client.Write(group, offset, new AdsStream(data));
            }
        }

        public static byte[] ReadSdo(int index, int subIndex, int length, bool completeAccess = false)
        {
            return Read(Master, Terminal, 0xF302, Sdo(index, subIndex, completeAccess), length);
        }

        public static void WriteSdo(int index, int subIndex, params byte[] data)
        {
            Write(Master, Terminal, 0xF302, Sdo(index, subIndex), data);
        }

        public static bool ControlBit(int bit)
        {
            return Read(Image, ImagePort, ImageGroup, bit, 1)[0] != 0;
        }

        public static AdsState TerminalState()
        {
            using (TcAdsClient client = new TcAdsClient())
            {
                client.Connect(Master, Terminal);
                return client.ReadState().AdsState;
            }
        }

        /// <summary>The item's startup entries as "index:subindex=data".</summary>
        public List<string> StartUpEntries()
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(Box.ProduceXml());
            List<string> entries = new List<string>();
            foreach (System.Xml.XmlNode cmd in doc.SelectNodes("/TreeItem/EtherCAT/Slave/Mailbox/CoE/InitCmds/InitCmd"))
                entries.Add(int.Parse(cmd["Index"].InnerText).ToString("X4") + ":" + int.Parse(cmd["SubIndex"].InnerText).ToString("X2") + "=" + cmd["Data"].InnerText);
            return entries;
        }
    }
}
