/*
 * Adds BACnet device support to the TwinCAT system manager as a COM extension. It names the
 * device's property pages, creates a real-time task for the device, and scans the network for
 * BACnet clients to insert as tree items. ScanDevices starts ScanClients on a worker thread, which
 * connects over ADS to the device's own AMS Net ID, waits while the progress dialog counts down,
 * then reads the scan results and lists them in ClientScanDialog. When the user confirms,
 * AddClients runs on another thread: it creates a client item per selected row through
 * AddBACnetClientTreeItem, reloads the devices and calls ScanAndAddObjects for each new client to
 * create, prune and rename its object items. These threads share the dialog, the clients list, the
 * ADS stream and the XML document held in fields, and the scanActive flag keeps a second scan from
 * starting while one runs. Init3 must run first, since the scan reads the stored tree item and
 * reloads go through the stored system manager.
 */
using System;
using System.Text;
using System.Xml;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Timers;
using System.Net;

using TCatSysManagerLib;
using TwinCAT.Ads;

using BACnetDefinitions;
using BACnetExtensionCtrl.ExtentionHelper;
using BACnetExtensionCtrl.Controls;

namespace BACnetExtensionCtrl
{
	/// <summary>
	/// Summary description for BACnetDeviceExtension.
	/// </summary>
	[ComVisible(true), ProgId("BACnetExtensionCtrl.BACnetDeviceExtension"), Guid("3B366494-B268-44a5-9CE4-903DF126E970")]
	public class BACnetDeviceExtension: ITcSmExtension4, ITcSmTreeItemExtension
	{			
		/// <summary>
		/// Set only by Init3; used for the tree lookup in CreateMappingTask and for every device
		/// reload during and after a scan.
		/// </summary>
		private ITcSysManager2		_ipSysMan				= null;
		/// <summary>
		/// The device item this extension serves; set by Init, which accepts only device items.
		/// </summary>
		private ITcSmTreeItem		_ipTreeItem        		= null;
		/// <summary>
		/// Null when the tree item does not implement the owner interface; each message box call
		/// checks for that and then acts as if the user declined, except CheckConfig, which then
		/// returns true.
		/// </summary>
		private ITcSmExtensionOwner	_extOwner				= null;  


		/// <summary>
		/// Shared 200000-byte buffer for the client scan's ADS reads; adsReader is bound to it, so
		/// its Position decides where the reader starts.
		/// </summary>
		private AdsStream			adsStream				= new AdsStream(200000);
		/// <summary>
		/// Connected at the start of a scan and replaced by a fresh instance after it, so each scan
		/// takes the connect path again.
		/// </summary>
		private TcAdsClient			adsClient				= new TcAdsClient();
		private AdsBinaryReader		adsReader;

		private	System.Timers.Timer	scanTimer				= new System.Timers.Timer();
		/// <summary>
		/// True from ScanDevices until ScanClients returns by any path, so a scan request arriving
		/// meanwhile is ignored.
		/// </summary>
		private bool				scanActive				= false;
		
		// property pages
		private ClientScanDialog	clientScanDiag			= null;
		// scanning
		private XmlDocument			doc						= new XmlDocument();
		/// <summary>
		/// Rebuilt from the scan results on each pass. Grid rows are added in the same order, which
		/// AddClients relies on when it asks whether row i is selected and writes entry i back.
		/// </summary>
		private List<ClientInfo>	clients					= null;
		/// <summary>
		/// Number of rows chosen in the dialog, captured before AddClients starts and shown as the
		/// total in its progress text.
		/// </summary>
		private int					nrOfSelectedClients		= 0;
		/// <summary>
		/// Carries the progress bar length to SetClientDiagProgessBar, which runs on the dialog's
		/// thread and takes no argument.
		/// </summary>
		private int					objListLen				= 0;

		/// <summary>
		/// One scanned BACnet client. client stays null until AddClients creates its tree item,
		/// deviceId is the instance number of the device object identifier, ip is the address
		/// integer as read from the scan, and scanEntry keeps the raw record for the tooltip and
		/// the duplicate check.
		/// </summary>
		public struct ClientInfo
		{
		public ITcSmTreeItem client;
		public uint deviceId;
		public int ip;
		public string name;
		public BACnetScanResult scanEntry;
		}

		#region ITcSmExtension2 Members

		/// <summary>
		/// Finalizer releases the COM references held for the tree item and the system manager, so
		/// they are not kept alive after this object is collected. Only this object's reference is
		/// released; other users of the same runtime wrapper keep theirs.
		/// </summary>
		~BACnetDeviceExtension()
		{
			if (_ipTreeItem != null)
				Marshal.ReleaseComObject(_ipTreeItem);

			if (_ipSysMan  != null)
				Marshal.ReleaseComObject(_ipSysMan);
		}

		/// <summary>
		/// Maps the page index to the ProgID of its property page. Any other extension type, or an
		/// index outside the three cases, throws a COMException, so ExtensionCount must stay in
		/// step with this switch.
		/// </summary>
		public System.String Extension(EXTENSION_TYPE extensionType, System.Int32 extensionIdx)
		{
			// check type => are we templates?
			if (extensionType != EXTENSION_TYPE.EXTENSIONTYPE_PROPERTY)
			{
				throw new COMException("Invalid Extension index", unchecked((int)0x80070057));
			}

			// type is ok, create progId
			switch (extensionIdx)
			{
				case (int)DeviceExtensionPages.ExtensionPP:
					return "BACnetDeviceSettings.ExtensionPP";
                case (int)DeviceExtensionPages.BBMDSettings:
                    return "BACnetDeviceSettings.BBMDSettingsPP";
                case (int)DeviceExtensionPages.Statistics:
                    return "BACnetDeviceSettings.StatisticsPP";


				default:
					throw new COMException("Invalid Extension index", unchecked((int)0x80070057));
			}
		}

		public int ExtensionCount(EXTENSION_TYPE extensionType)
		{
			if (extensionType == EXTENSION_TYPE.EXTENSIONTYPE_PROPERTY)
			{
				// Kept equal to the number of page cases in Extension.
				return 3;
			}
			return 0;
		}


		/// <summary>
		/// Creates a real-time task only when the task node has no children yet, so a project that
		/// already has any task is left unchanged. The new task's AMS port, auto start and priority
		/// are set through its XML. The device's IoCaller entry is then set to a fixed PTCID by
		/// editing and consuming the device XML.
		/// </summary>
		public void CreateMappingTask()
		{
			ITcSmTreeItem taskItem = this._ipSysMan.LookupTreeItem("TIRT");
			if (taskItem.ChildCount > 0)
				return;

			// create new RT-task
			ITcSmTreeItem task = taskItem.CreateChild(_ipTreeItem.Name + "_Task11", 1, "", null);

			XmlDocument doc = new XmlDocument();
			string sXml = task.ProduceXml(true);

			// store the task settings
			doc.LoadXml(sXml);

			XmlNode amsPort = doc.SelectSingleNode("//AmsPort");
			amsPort.InnerText = "366";
			XmlNode autoStart = doc.SelectSingleNode("//AutoStart");
			autoStart.InnerText = "1";
            XmlNode priority = doc.SelectSingleNode("//Priority");
            priority.InnerText = "20";

			// The edited XML has to be consumed back into the item; changing the XmlDocument alone
			// does not alter the task.
			task.ConsumeXml(doc.OuterXml);

            sXml = task.ProduceXml(true);

			// store the io device settings
			sXml = _ipTreeItem.ProduceXml(true);
			doc.LoadXml(sXml);
			
			// Selects the PTCID element whose sibling Name is IoCaller; SelectSingleNode returns
			// null when the device XML has no such entry.
			XmlNode ptcid = doc.SelectSingleNode("//PTCID[../Name='IoCaller']");
			ptcid.InnerText = "#x02000114";

			_ipTreeItem.ConsumeXml(doc.OuterXml);
		}

		/// <summary>
		/// Accepts only device items; anything else throws a COMException before any field is set.
		/// The owner cast yields null when the item lacks that interface.
		/// </summary>
		public void Init(ITcSmTreeItem ipItem)
		{
			// guard clause
			if (ipItem.ItemType != ((int) TREEITEMTYPES.TREEITEMTYPE_DEVICE)) // only for device items
			{
				throw new COMException("Invalid item type", unchecked((int)0x80070057));
			}

			Trace.WriteLine("DotNetExtension.Init");
			this._ipTreeItem = ipItem;
            this._extOwner = ipItem as ITcSmExtensionOwner;
		}

		/// <summary>
		/// The system manager is stored before Init runs, so it is kept even when Init rejects the
		/// item.
		/// </summary>
		public void Init3(ITcSmTreeItem ipItem, ITcSysManager2 ipSysMan)
		{
			// store reference to project-system-manager
			this._ipSysMan = ipSysMan;

			Init(ipItem);
		}
		public void Recalc(out bool pbUpdateView)
		{
			/*
				is called by TwinCAT when changes to the XML data have been made.
				ignored because wen don't need to refresh
			*/
			pbUpdateView = false;
		}

		/// <summary>
		/// With an owner present, asks whether to continue and returns true only for Yes; without
		/// an owner it returns true.
		/// </summary>
		public bool CheckConfig()
		{
			if (this._extOwner != null)
				if (this._extOwner.TcMessageBox("Invalid configuration. Continue anyway?", TCMESSAGEBOX_TYPE.TCMESSAGEBOXTYPE_YESNO) == TCMESSAGEBOX_RESULT.TCMESSAGEBOXRESULT_YES)
					return true;
				else
					return false;
			else
				return true;
		}

		/*
			This method is invoked when the extension needs to refresh its state. The state is usually updated in the "Recalc" method right after the XML data has been changed.
		*/
		public void Freshup()
		{	
		}

		#endregion
		#region ITcSmExtensionScanDevice2 Members

		/// <summary>
		/// Returns at once with bReloadRequired false, while the scan itself runs on a new thread
		/// in ScanClients. Nothing starts when no tree item is set or a scan is already active;
		/// bQuiet and bVerify are not read.
		/// </summary>
		public void ScanDevices(bool bQuiet, bool bVerify, out bool bReloadRequired)
		{
			bReloadRequired = false;
			if (this._ipTreeItem != null)
			{
				if (scanActive == false)
				{
					scanActive = true;
					Thread scanThread = new Thread(new ThreadStart(ScanClients));
					scanThread.Start();
				}
			}

		}	

		#endregion
		#region BACnet Scan

		private string ReadClientName(int ip, int deviceId)
		{
			TcIoBACnetClientCfg clientCfg = new TcIoBACnetClientCfg();
			clientCfg.ipAddr = ip;
			clientCfg.bacNetId = deviceId;
			clientCfg.adsPort = 65534;

			byte[] writeData = Deserializer<TcIoBACnetClientCfg>.RawSerialize(clientCfg);

            AdsBinaryWriter _adsWriter = new AdsBinaryWriter(adsStream);
            adsStream.Position = 0;
            _adsWriter.Write(writeData);
            adsClient.Write(0x8000002C, 0, adsStream, 0, writeData.Length);
            return "";
        }

        /// <summary>
        /// Creates the dialog on first use, or after a previous scan disposed it. It sets the bar
        /// to count from 1 to Get50msSteps in steps of one and shows it modeless, so the wait loop
        /// in ScanClients can drive it.
        /// </summary>
        private void InitScanDialog()
        {
            if (clientScanDiag == null || this.clientScanDiag.IsDisposed)
            {
                this.clientScanDiag = new ClientScanDialog();
                this.clientScanDiag.Location = new System.Drawing.Point(100, 100);
            }
            this.clientScanDiag.SuspendLayout();
            this.clientScanDiag.progressBar.Minimum = 1;
            this.clientScanDiag.progressBar.Maximum = (int)this.clientScanDiag.Get50msSteps();
            this.clientScanDiag.progressBar.Step = 1;
            this.clientScanDiag.Show();
            this.clientScanDiag.ResumeLayout();
        }

        /// <summary>
        /// Returns true only when an owner exists and the user picks OK, after all devices have
        /// been reloaded; the caller then retries its ADS access once.
        /// </summary>
        private bool CheckLoadConfiguration()
        {
            if (this._extOwner != null && this._extOwner.TcMessageBox("No BACnet device loaded. Reload configuration ?", TCMESSAGEBOX_TYPE.TCMESSAGEBOXTYPE_OKCANCEL) == TCMESSAGEBOX_RESULT.TCMESSAGEBOXRESULT_OK)
            {
                ExtHelper.ReloadDevices(_ipSysMan);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs on the thread started by ScanDevices and owns the dialog while it lives. It loops
        /// so that a Retry from the dialog scans again, and every exit path clears scanActive.
        /// </summary>
        private void ScanClients()
		{
            // The connection is made at the start of each scan; the target AMS Net ID comes
            // from the device's own XML.
            if (!adsClient.IsConnected)
			{
                string itemXml = _ipTreeItem.ProduceXml(true);
                doc.LoadXml(itemXml);

                // The AMS Net ID is stored in the device XML as a 64-bit value and turned into the
                // string form AmsNetId expects by AdsHelper.
                ulong amsNetId = XmlHelper.ReadParameterValueUInt64(doc, "TcIoOwnAmsNetId.netId");
                try
                {
					adsClient.Connect(new AmsNetId(AdsHelper.ConvertUint64ToNetIdString(amsNetId)), 65535);
                }
                catch (Exception ex)
                {
                    // After a failed connect the user may reload the devices; the code then
                    // carries on, and the IsConnected test below decides whether the scan goes
                    // ahead.
                    if (this._extOwner != null && this._extOwner.TcMessageBox("No BACnet device loaded. Reload configuration ?", TCMESSAGEBOX_TYPE.TCMESSAGEBOXTYPE_OKCANCEL) == TCMESSAGEBOX_RESULT.TCMESSAGEBOXRESULT_OK)
                        ExtHelper.ReloadDevices(_ipSysMan);
                    else
                    {
                        this.scanActive = false;
                        return;
                    }
                }
                adsClient.Timeout = Const.AdsTimeOut;
				adsReader = new AdsBinaryReader(adsStream);
			}

			// Also reached after a failed connect followed by a reload, so this is where a client
			// that is still unconnected ends the scan.
			if (!this.adsClient.IsConnected)
			{
				this.scanActive = false;
				return;
			}
			
			bool scanFinished = false;
			while (!scanFinished)
			{
				try
				{
					// If this first read fails, it is retried once after a device reload the user
					// agrees to; a second failure or a refusal ends the scan.
					adsClient.Read(0x80000006, 0, adsStream);					
				}
				catch (Exception ex)
				{
                    if (this.CheckLoadConfiguration())
					{
						try
						{
							adsClient.Read(0x80000006, 0, adsStream);
						}
						catch (Exception ex2)
						{
							this.scanActive = false;
							return;
						}
					}
					else
					{
						this.scanActive = false;
						return;
					}
				}

                this.InitScanDialog();

				uint i					= 0;
                // remove already integrated BACnet clients from further processing
                List<string> allreadyIntegratedClients = new List<string>();
                // Builds keys for clients already under the device so their rows can be locked
                // below. Each key is the decimal ip integer followed by the decimal device id,
                // e.g. ip 16777343 and id 5 give "167773435".
                string itemXml = this._ipTreeItem.ProduceXml(true);
                this.doc.LoadXml(itemXml);

                for (int slaveIndex = 0; slaveIndex < this._ipTreeItem.ChildCount; slaveIndex++)
                {
                    // get_Child is one-based, hence slaveIndex + 1.
                    string xmlData = this._ipTreeItem.get_Child(slaveIndex + 1).ProduceXml(false);
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.LoadXml(xmlData);
                    string clientId = "";
                    clientId += XmlHelper.ReadParameterValueInt32(doc, "BACnetClientConfiguration.ipAddr");
                    clientId += XmlHelper.ReadParameterValueInt32(doc, "BACnetClientConfiguration.bacNetId");
                    allreadyIntegratedClients.Add(clientId);
                }

				// Waits about Get50msSteps times 50 ms for the scan to gather answers, stepping
				// the bar each time; e.g. 100 steps give roughly 5 s. Cancel in the dialog ends
				// the wait early, but the results are still read and shown.
				while ((i < this.clientScanDiag.Get50msSteps()) && (this.clientScanDiag.DialogResult != DialogResult.Cancel))
				{
					i++;
					this.clientScanDiag.progressBar.PerformStep();
					this.clientScanDiag.Update();
					this.clientScanDiag.Refresh();
					Thread.Sleep(50);
				}
				try
				{
					adsClient.Read(0x80000008, 0, adsStream);
					// Position goes back to 0 between the two reads so that adsReader, bound to
					// this stream, starts at its beginning.
					adsStream.Position = 0;
					int bytesRead = adsClient.Read(0x80000007, uint.MaxValue, adsStream);

                    // bytesRead is the length of the returned data, so only that many bytes are
                    // turned into scan records.
                    BACnetScanResult[] clientDataArray = Deserializer<BACnetScanResult>.RawDeserializeArray(adsReader.ReadBytes(bytesRead));
					
					int nrClients = clientDataArray.Length;
					this.clients = new List<ClientInfo>();
					// A record that throws while being copied is skipped, leaving the list shorter
					// than the array.
					for (int clNr = 0; clNr < nrClients; clNr++)
					{
						try
						{
							ClientInfo info = new ClientInfo();
							info.client = null;
                            info.deviceId = clientDataArray[clNr].deviceObjIdentifier.GetInstanceId();
							info.ip = clientDataArray[clNr].ipAddress;
                            info.scanEntry = clientDataArray[clNr];

							clients.Add(info);
						}
						catch
						{
						}
					}

                    this.clientScanDiag.SuspendLayout();
					foreach (ClientInfo clientInfo in this.clients)
					{
						ClientInfo _clientInfo = clientInfo;
						// Builds the address from the integer's bytes in reverse order. On a
						// little-endian host, 0xC0A80001 gives bytes 01 00 A8 C0 from GetBytes,
						// and reversing them yields 192.168.0.1.
						IPAddress ipAddress = new IPAddress(new byte[] { BitConverter.GetBytes(_clientInfo.ip)[3], BitConverter.GetBytes(_clientInfo.ip)[2], BitConverter.GetBytes(_clientInfo.ip)[1], BitConverter.GetBytes(_clientInfo.ip)[0] });
						string tooltipText = "";
						tooltipText += "Device:\t\t" + _clientInfo.scanEntry.deviceObjIdentifier.GetInstanceId() + "\n";
						tooltipText += "IP Address:\t" + ipAddress.ToString() + "\n";
						tooltipText += "UDP Port:\t" + _clientInfo.scanEntry.udpPort.ToString() + "\n";
						tooltipText += "MAC Address:\t" + _clientInfo.scanEntry.ethernetMacAddr.ToString() + "\n";
                        // The network address line is added only when the record carries a network
                        // number above zero.
                        if (_clientInfo.scanEntry.netAddress.network_number > 0)
                            tooltipText += "Net Address:\t" + StructParser.StructToString(typeof(BACnetAddress), _clientInfo.scanEntry.netAddress) + "\n";
						tooltipText += "Vendor-ID:\t" + _clientInfo.scanEntry.vendorId.ToString();

						// Column 0 is the selection checkbox, preset to checked. Column 1 holds
						// the tooltip and, in its Tag, the ClientInfo that GetRowClientInfo hands
						// back to AddClients.
						this.clientScanDiag.clientScanDataGrid.Rows.Add(new object[] { true, _clientInfo.deviceId, ipAddress });
                        this.clientScanDiag.clientScanDataGrid[1, this.clientScanDiag.clientScanDataGrid.Rows.Count - 1].ToolTipText = tooltipText;                        
                        this.clientScanDiag.clientScanDataGrid[1, this.clientScanDiag.clientScanDataGrid.Rows.Count - 1].Tag = _clientInfo;
                        // Builds the same ip-then-id decimal key as the list above. Matching rows
                        // stay checked, cannot be changed and are shown disabled.
                        if (allreadyIntegratedClients.Contains(_clientInfo.scanEntry.ipAddress.ToString() + _clientInfo.scanEntry.deviceObjIdentifier.GetInstanceId().ToString()))
                        {
                            this.clientScanDiag.clientScanDataGrid[0, this.clientScanDiag.clientScanDataGrid.Rows.Count - 1].Value = true;
                            this.clientScanDiag.clientScanDataGrid[0, this.clientScanDiag.clientScanDataGrid.Rows.Count - 1].ReadOnly = true;
                            this.clientScanDiag.MarkRowDisabled(this.clientScanDiag.clientScanDataGrid.Rows.Count - 1);
                        }
                    }
                    this.clientScanDiag.clients = clients;
                    this.clientScanDiag.ResumeLayout();
					
                    // ShowDialog throws on a form that is already visible, so the modeless window
                    // opened by InitScanDialog is hidden first.
                    this.clientScanDiag.Visible = false;
					this.clientScanDiag.ShowDialog();
					// OK starts AddClients on its own thread, locks the dialog controls and shows
					// the dialog modally again. AddClients closes it when done, which ends this
					// second ShowDialog and the scan.
					if (this.clientScanDiag.DialogResult == DialogResult.OK)
					{
						Thread _scanBACnetThread = new Thread(new ThreadStart(AddClients));							
						// Stored before Start, so AddClients has the total for its progress text.
						this.nrOfSelectedClients = (int)this.clientScanDiag.GetNrOfSelectedClients();
						_scanBACnetThread.Start();
						this.clientScanDiag.rescan.Enabled = false;
						this.clientScanDiag.addClientsButton.Enabled = false;
						this.clientScanDiag.clientScanDataGrid.Enabled = false;
                        this.clientScanDiag.timeoutCfgBox.Enabled = false;
                        this.clientScanDiag.ShowDialog();
						scanFinished = true;
					}
					else if (this.clientScanDiag.DialogResult == DialogResult.Retry)
					{
						this.clientScanDiag.progressBar.Minimum = 1;
						this.clientScanDiag.progressBar.Maximum = (int)this.clientScanDiag.Get50msSteps();
						this.clientScanDiag.progressBar.Step = 1;
						this.clientScanDiag.clientScanDataGrid.Rows.Clear();
						this.clientScanDiag.progressBar.Value = 1;
                        this.clientScanDiag.Show();
					}
					else
						scanFinished = true;
				}
				catch (Exception ex)
				{
					// Any failure while reading or showing results ends the loop after the message
					// is shown.
					scanFinished = true;
					MessageBox.Show("Error during Scan : " + ex.Message);
				}
			}
			{
				try
				{
					// The dialog and ADS client are disposed after every scan, and failures while
					// disposing are ignored. The new client below makes the next scan connect
					// afresh.
					clientScanDiag.Dispose();
					adsClient.Dispose();
				}
				catch (Exception ex)
				{
				}
				adsClient = new TcAdsClient();
			}

			this.scanActive = false;
		}

		/// <summary>
		/// Runs on its own thread while ScanClients waits in the second ShowDialog. It creates a
		/// tree item for each selected row and records it in clients[i]. Only if at least one was
		/// created does it reload the devices, wait a second, fill each new client with its objects
		/// and reload once more. Finally it closes the dialog through Invoke, since the form
		/// belongs to the scan thread.
		/// </summary>
		private void AddClients()
		{
			bool clientsAdded = false;
			Thread.Sleep(50);
			try
			{
				int addedClientCounter = 0;
				for (int i = 0; i < this.clients.Count; i++)
				{
					if (this.clientScanDiag.IsClientToAdd(i))
					{
						addedClientCounter++;
						this.clientScanDiag.SetNewProgressText("Create client (" + addedClientCounter.ToString() + "/" + this.nrOfSelectedClients.ToString() + ")");

                        // ClientInfo is a struct, so the tree item is set on a copy taken from the
                        // row's Tag and the copy is stored back into the list.
                        ClientInfo info = this.clientScanDiag.GetRowClientInfo(i);
                        info.client = this.AddBACnetClientTreeItem(info.ip,info.deviceId);

                        this.clients[i] = info;
                        clientsAdded = true;
                    }
				}
				if (clientsAdded)
				{
                    ExtHelper.ReloadDevices(_ipSysMan);					

					Thread.Sleep(1000);
					addedClientCounter = 0;
                    for (int i = 0; i < this.clients.Count; i++)
                    {
                        if (this.clients[i].client != null)
                        {
                            addedClientCounter++;
                            this.clientScanDiag.SetNewProgressText("Add client objects (" + addedClientCounter.ToString() + "/" + this.nrOfSelectedClients.ToString() + ")");
                            // Passing true also renames each client item after the device name
                            // read over ADS.
                            this.ScanAndAddObjects(this.clients[i].client, this._ipSysMan, true);
                        }
                    }

                    ExtHelper.ReloadDevices(_ipSysMan);					
                }
			}
			catch (Exception ex)
			{
			}
            // Invoke runs Close on the thread that owns the dialog; closing it ends the modal
            // ShowDialog in ScanClients.
            if (!this.clientScanDiag.IsDisposed)
				this.clientScanDiag.Invoke(new MethodInvoker(this.clientScanDiag.Close));
		}

		/// <summary>
		/// Creates a client item under the device, writes the scanned ip and device id into its
		/// configuration, and makes sure its first child carries the device object identifier. The
		/// identifier uses the BACnet layout, with the object type in the top ten bits and the
		/// instance in the low 22, so device id 1234 becomes (OBJECT_DEVICE &lt;&lt; 22) + 1234. It
		/// is written only when the stored value differs.
		/// </summary>
		private ITcSmTreeItem AddBACnetClientTreeItem(int ipAddr, uint devId)
		{
			ITcSmTreeItem client = this._ipTreeItem.CreateChild("BACnet Client", 48, "", 0x03060120u);

			string newItemXml = client.ProduceXml(true);
			// store the task settings
            this.doc.LoadXml(newItemXml);
            XmlHelper.WriteParameterValue(this.doc, "BACnetClientConfiguration.ipAddr", ipAddr);
            XmlHelper.WriteParameterValue(this.doc, "BACnetClientConfiguration.bacNetId", devId);
			// Edits in the XmlDocument reach the item only through ConsumeParameterValues.
			XmlHelper.ConsumeParameterValues(client, this.doc);

            // get_Child is one-based; the first child is the configuration item whose identifier
            // is checked below.
            ITcSmTreeItem configItem = client.get_Child(1);			
            this.doc.LoadXml(configItem.ProduceXml(false));

			UInt32 clientObjId = ((uint)ObjectType.OBJECT_DEVICE << 22) + devId;

            if (XmlHelper.ReadParameterValueUInt32(this.doc, "TcIoBACnetPropCfg_PropObjectIdentifier") != clientObjId)
			{
                XmlHelper.WriteParameterValue(this.doc, "TcIoBACnetPropCfg_PropObjectIdentifier", clientObjId);
                XmlHelper.ConsumeParameterValues(configItem, this.doc);
            }
			return client;
		}

		/// <summary>
		/// Connects to the client's own ADS port on the parent device's AMS Net ID and reads the
		/// client's object list. It creates an item for each new object, deletes items whose
		/// objects no longer appear, and renames the created items from names read over ADS. It
		/// keeps its own stream, reader, client and XML document instead of the fields, and the ADS
		/// client is disposed in finally even on an early return.
		/// </summary>
		public void ScanAndAddObjects(ITcSmTreeItem clientItem, ITcSysManager2 ipSysMan, bool updateClientName)
		{
			string progressBarHeaderText = "";
			if (clientScanDiag != null)
			{
				InitClientDiagProgressBar(2);
				// The header text is kept so each phase can append its own suffix to it.
				progressBarHeaderText = clientScanDiag.GetProgressText();
				clientScanDiag.SetNewProgressText(progressBarHeaderText + " - read object list");
			}

            XmlDocument doc = new XmlDocument();
			AdsStream adsStream = new AdsStream(200000);
            TcAdsClient adsClient = new TcAdsClient();
            AdsBinaryReader adsReader;

            // connect BACnet Client
            string xmlData = clientItem.Parent.ProduceXml(true);
            doc.LoadXml(xmlData);

            ulong amsNetId = XmlHelper.ReadParameterValueUInt64(doc, "TcIoOwnAmsNetId.netId");

            xmlData = clientItem.ProduceXml(true);
            doc.LoadXml(xmlData);
            // The ADS port and device id come from the client item's configuration.
            ushort clientAdsPort = XmlHelper.ReadParameterValueUInt16(doc, "BACnetClientConfiguration.adsPort");
			uint clientDeviceId = XmlHelper.ReadParameterValueUInt32(doc, "BACnetClientConfiguration.bacNetId");

            adsClient.Connect(new AmsNetId(AdsHelper.ConvertUint64ToNetIdString(amsNetId)), (int)clientAdsPort);
            adsClient.Timeout = Const.AdsBACnetTimeOut;
            adsReader = new AdsBinaryReader(adsStream);

			// remove already integrated client objects from further processing
            List<uint> allreadyIntegratedObjects = new List<uint>();
            // Collects the object identifiers already under the client so existing objects are not
            // created twice. Each child's COM reference is released once its XML has been read.
            for (int slaveIndex = 0; slaveIndex < clientItem.ChildCount; slaveIndex++)
            {
                ITcSmTreeItem diffItem = clientItem.get_Child(slaveIndex + 1);
                string diffItemXml = diffItem.ProduceXml(false);
                System.Xml.XmlDocument d = new System.Xml.XmlDocument();
                d.LoadXml(diffItemXml);
                uint objIdentifier = XmlHelper.ReadParameterValueUInt32(d, "TcIoBACnetPropCfg_PropObjectIdentifier");
                allreadyIntegratedObjects.Add(objIdentifier);
                Marshal.FinalReleaseComObject(diffItem);
            }
			
			try
			{
				int bytesRead = 0;
				if (updateClientName)
				{
					adsStream.Position = 0;
					try
					{
						// Reads the device object's name, using its object identifier as the index
						// offset.
						bytesRead = adsClient.Read(0x8000004D, ((uint)ObjectType.OBJECT_DEVICE << 22) + clientDeviceId, adsStream);
					}
					catch (Exception ex) // workaround for names with special chars
					{
						// If the name cannot be read, the item is renamed with a Device_ prefix,
						// keeping the text from the first '('; a name without '(' keeps none.
						string itemName = clientItem.Name;
						int parenIdx = itemName.IndexOf('(');
						clientItem.Name = "Device_" + clientDeviceId.ToString() + (parenIdx >= 0 ? " " + itemName.Remove(0, parenIdx) : "");

					}
					// Only the characters read are used; e.g. device 1234 named AHU1 gives AHU1
					// (BACnet Client 1234).
					if (bytesRead > 0)
					{

						char[] charName = adsReader.ReadChars(bytesRead);
						string clientName = clientItem.Name;
						clientItem.Name = new string(charName) + " (BACnet Client " + clientDeviceId.ToString() + ")";
					}
				}

				bytesRead = 0;
				adsStream.Position = 0;
				uint nrOfObjects = 0;
				uint[] objList = null;
				try
				{
					// The whole list arrives in one read as four-byte identifiers, so 40 bytes
					// give 10 entries; a trailing partial entry is dropped by the integer
					// division.
					bytesRead = adsClient.Read(0x8000004C, ((uint)ObjectType.OBJECT_DEVICE << 22) + clientDeviceId, adsStream);
					nrOfObjects = (uint)bytesRead / 4;
					objList = new uint[nrOfObjects];
					for (uint i = 0; i < nrOfObjects; i++)
					{
						byte[] objEntry = new byte[4];
						objEntry = adsReader.ReadBytes(4);
						objList[i] = BitConverter.ToUInt32(objEntry, 0);
					}
				}
				catch (Exception ex)
				{
					// If the single read fails, the list is read as an array one index at a time.
					// Index 0 gives the count, and indices 1 to count give the entries, each
					// stored at index - 1.
					AdsStream adsObjStream = new AdsStream(4);
					AdsBinaryWriter adsObjWriter = new AdsBinaryWriter(adsObjStream);

					bytesRead = 0;

					try
					{
						uint allignArrayIdx = 0;
						adsObjWriter.Write(allignArrayIdx);
						adsStream.Position = 0;
						bytesRead = adsClient.ReadWrite(0x8000004C, ((uint)ObjectType.OBJECT_DEVICE << 22) + clientDeviceId, adsStream, 0, 4, adsObjStream, 0, 4);
						nrOfObjects = adsReader.ReadUInt32();
						objList = new uint[nrOfObjects];

						this.InitClientDiagProgressBar((int)nrOfObjects);

						for (uint i = 1; i <= nrOfObjects; i++)
						{
							adsObjStream.Position = 0;
							adsObjWriter.Write(i);
							adsStream.Position = 0;
							bytesRead = adsClient.ReadWrite(0x8000004C, ((uint)ObjectType.OBJECT_DEVICE << 22) + clientDeviceId, adsStream, 0, 4, adsObjStream, 0, 4);
							objList[i - 1] = adsReader.ReadUInt32();
							this.PerformProgressBarStep();
						}
					}
					catch(Exception ex2)
					{
						// If the element-wise read also fails, the list is null and no object is
						// added, deleted or renamed.
						objList = null;
					}
				}
				if (objList != null)
				{
					this.InitClientDiagProgressBar((int)nrOfObjects);
					if (this.clientScanDiag != null)
						clientScanDiag.SetNewProgressText(progressBarHeaderText + " - add objects");
                    
					List<ITcSmTreeItem> createdObjList = new List<ITcSmTreeItem>();
					for (uint i = 0; i < nrOfObjects; i++)
					{
						// Returning here still runs the finally block, so the ADS client is
						// disposed on cancel.
						if (this.IsScanCancelRequest()) return;
						if (!allreadyIntegratedObjects.Contains(objList[i]))
						{                            
                            // Adding the id here means a duplicate in the returned list creates
                            // only one item.
                            allreadyIntegratedObjects.Add(objList[i]);
                            // Splits the identifier into type (top ten bits) and instance (low 22
                            // bits); e.g. 0x00C00005 is type 3, instance 5.
                            uint objType = (objList[i] >> 22);
							uint objInstId = objList[i] & 0x3fffff;
							uint addObjId = 0;
                            // Types 25 and above get a generic item whose type is written
                            // explicitly. Lower types map to 0x03060300 plus the type, so type 3
                            // gives 0x03060303.
                            if( objType >= 25)
                                addObjId = 0x0306FFFF;
							else addObjId = (uint)(0x03060300 + objType);
							if (addObjId != 0)
							{
								// New items are named type_instance, e.g. 3_5, until they are
								// renamed below.
								string itemName = objType.ToString() + "_" + objInstId.ToString();
								ITcSmTreeItem object1 = clientItem.CreateChild(itemName, 48, "", addObjId);
								
								xmlData = object1.ProduceXml(true);
								doc.LoadXml(xmlData);
								XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", (((objType << 22) + objInstId)).ToString());
								if (addObjId == 0x0306FFFF)
									XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectType", objType.ToString());

								XmlHelper.ConsumeParameterValues(object1, doc);
                                createdObjList.Add(object1);
                            }

							this.PerformProgressBarStep();

						}
					}
					// workaround to wipe out deleted BACnet objects
                    List<ITcSmTreeItem> deletedObjList = new List<ITcSmTreeItem>();
                    // Any child whose identifier is missing from the freshly read list is deleted,
                    // including items created in earlier runs that the device no longer reports.
                    List<uint> itemList = new List<uint>(objList);
					
					// find deleted objects
                    for (int slaveIndex = 0; slaveIndex < clientItem.ChildCount; slaveIndex++)
					{
						ITcSmTreeItem diffItem = clientItem.get_Child(slaveIndex + 1);
                        string diffItemXml = diffItem.ProduceXml(false);
                        System.Xml.XmlDocument d = new System.Xml.XmlDocument();
                        d.LoadXml(diffItemXml);
                        uint objIdentifier = XmlHelper.ReadParameterValueUInt32(d, "TcIoBACnetPropCfg_PropObjectIdentifier");
						if (!itemList.Contains(objIdentifier))
                            deletedObjList.Add(diffItem);                        
                    }
					// delete them
                    foreach (ITcSmTreeItem diffItem in deletedObjList)
					{
						// Items are collected first and deleted afterwards, because deleting while
						// walking the one-based child indices would shift them.
						clientItem.DeleteChild(diffItem.Name);
						Marshal.FinalReleaseComObject(diffItem);
					}

					if (this.clientScanDiag != null)
						clientScanDiag.SetNewProgressText(progressBarHeaderText + " - load objects");
					
                    this.InitClientDiagProgressBar((int)nrOfObjects);

					if (this.clientScanDiag != null)
						clientScanDiag.SetNewProgressText(progressBarHeaderText + " - update object names");

                   // The client's first child joins the rename list as well, so it is renamed even
                   // when it existed before this call.
                   if ((clientItem != null) && (clientItem.ChildCount > 0))
                        createdObjList.Add(clientItem.get_Child(1));

                    foreach (ITcSmTreeItem obj in createdObjList)
					{
						try
						{
							if (this.IsScanCancelRequest()) return;
                            xmlData = obj.ProduceXml(true);                            
							doc.LoadXml(xmlData);
							uint objId = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier");

							adsStream.Position = 0;
							// Each name is read with the object's identifier as the offset. The
							// first failure ends the loop and leaves the remaining items with
							// their old names.
							bytesRead = adsClient.Read(0x8000004D, objId, adsStream);
							char[] charName = adsReader.ReadChars(bytesRead);
							string itemName = obj.Name;
							
							// The text from the last '(' is kept; a name without '(' keeps none.
							int parenIdx = itemName.LastIndexOf('(');
							// E.g. reading Temp for an item named Old (Input) yields Temp (Input).
							obj.Name = new string(charName) + (parenIdx >= 0 ? " " + itemName.Remove(0, parenIdx) : "");
							// The item's COM reference is released once it is renamed, as it is
							// not used again.
							Marshal.FinalReleaseComObject(obj);
							this.PerformProgressBarStep();
						}
						catch (Exception ex)
						{
							break;
						}
					}
				}
			}
			catch (Exception ex)
			{
			}
			finally
			{
				adsClient.Dispose();
			}
		}

		/// <summary>
		/// True only when the dialog exists and its DialogResult is Cancel; used to stop object
		/// creation and renaming early.
		/// </summary>
		private bool IsScanCancelRequest()
		{
			if ((this.clientScanDiag != null) && (this.clientScanDiag.DialogResult == DialogResult.Cancel))
				return true;
			return false;
		}

		/// <summary>
		/// The length goes through a field because SetClientDiagProgessBar is called as a
		/// MethodInvoker with no arguments. Invoke runs it on the dialog's thread and waits for it
		/// to finish.
		/// </summary>
		private void InitClientDiagProgressBar(int objListLen)
		{
			this.objListLen = objListLen;
			if (this.clientScanDiag != null)
				this.clientScanDiag.Invoke(new MethodInvoker(this.SetClientDiagProgessBar));
		}

		/// <summary>
		/// Restarts the bar at 1, with objListLen as its maximum.
		/// </summary>
		private void SetClientDiagProgessBar()
		{
			this.clientScanDiag.progressBar.Minimum = 1;
			this.clientScanDiag.progressBar.Maximum = this.objListLen;
			this.clientScanDiag.progressBar.Value = 1;
		}

		/// <summary>
		/// Steps the bar on the dialog's thread; does nothing while no dialog has been created.
		/// </summary>
		private void PerformProgressBarStep()
		{
			if (this.clientScanDiag != null)
				this.clientScanDiag.Invoke(new MethodInvoker(this.clientScanDiag.progressBar.PerformStep));
        }
        #endregion

        /// <summary>
        /// Always reports that device scanning is offered.
        /// </summary>
        public bool IsScanDevicesAvailable()
        {
            return true;
        }
    }
}
