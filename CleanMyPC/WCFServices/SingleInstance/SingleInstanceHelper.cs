/*
 * Lets several running "CleanMyPC" processes coordinate through a per-process WCF service. Each
 * instance that wins start-up hosts the service, addressed by its own process id. Other instances
 * list processes by that name, open a client to each one that is not themselves, and compare the
 * ID string it reports. They use that match to decide whether they are first, to forward their
 * command line, or to ask for a window to be activated. InitializeAsFirstInstance is the entry
 * point and reads Program's instance-existence flags. The host parameters are kept in a static
 * field so Cleanup can close the host later.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using CleanMyPC.OperationWindows;
using Common.SingleInstanceServiceReference;
using Common.Wcf;

namespace CleanMyPC.WCFServices.SingleInstance
{
	public class SingleInstanceHelper
	{
		static SingleInstanceHelper()
		{
		}

		/// <summary>
		/// Builds default host parameters named by the current process id, the same id other
		/// instances pass to CreateSingleInstanceServiceClient to reach this host.
		/// </summary>
		public static void StartWcfService()
		{
			singleInstanceServiceParams = WCFHostParameters.GetDefaultHostParameters(WCFServiceName.SingleInstance, Process.GetCurrentProcess().Id.ToString());
			singleInstanceServiceParams.ContractType = typeof(ISingleInstanceService);
			singleInstanceServiceParams.ServiceType = typeof(SingleInstanceService);
			singleInstanceServiceParams.Start();
		}

		/// <summary>
		/// Does nothing if StartWcfService never assigned the host parameters.
		/// </summary>
		public static void Cleanup()
		{
			if (singleInstanceServiceParams != null)
			{
				singleInstanceServiceParams.Close();
			}
		}

		/// <summary>
		/// Forwards this process's arguments to every other CleanMyPC process whose reported ID
		/// equals additionalId. Processes that yield no client are skipped, and each opened client
		/// is closed whether or not it matched.
		/// </summary>
		public static void SignalFirstInstance(string[] args, string additionalId)
		{
			Process[] processesByName = Process.GetProcessesByName("CleanMyPC");
			int id = Process.GetCurrentProcess().Id;
			foreach (Process process in processesByName)
			{
				if (process.Id != id)
				{
					SingleInstanceServiceClient singleInstanceServiceClient = WCFClientHelper.CreateSingleInstanceServiceClient(process.Id);
					if (singleInstanceServiceClient != null)
					{
						if (singleInstanceServiceClient.GetID() == additionalId)
						{
							singleInstanceServiceClient.SendArguments(args);
						}
						singleInstanceServiceClient.Close();
					}
				}
			}
		}

		/// <summary>
		/// Uses the same lookup as SignalFirstInstance but asks the match to bring a window
		/// forward. In SingleInstanceService a null param activates the main window, and any other
		/// value activates the Usb windows whose pnpID equals it.
		/// </summary>
		public static void ActivateFirstInstance(string additionalId, string param = null)
		{
			Process[] processesByName = Process.GetProcessesByName("CleanMyPC");
			int id = Process.GetCurrentProcess().Id;
			foreach (Process process in processesByName)
			{
				if (process.Id != id)
				{
					SingleInstanceServiceClient singleInstanceServiceClient = WCFClientHelper.CreateSingleInstanceServiceClient(process.Id);
					if (singleInstanceServiceClient != null)
					{
						if (singleInstanceServiceClient.GetID() == additionalId)
						{
							singleInstanceServiceClient.ActivateWindow(param);
						}
						singleInstanceServiceClient.Close();
					}
				}
			}
		}

		/// <summary>
		/// Returns false at once if any other instance reports "admin", whatever additionalId is.
		/// Otherwise it returns false when some instance reports the wanted id. Example:
		/// additionalId is null, CurrentID is "Trash" and the only other instance reports "Usb", so
		/// the result is true.
		/// </summary>
		public static bool IsFirstInstance(string additionalId = null)
		{
			bool result = true;
			Process[] processesByName = Process.GetProcessesByName("CleanMyPC");
			int id = Process.GetCurrentProcess().Id;
			foreach (Process process in processesByName)
			{
				if (process.Id != id)
				{
					SingleInstanceServiceClient singleInstanceServiceClient = WCFClientHelper.CreateSingleInstanceServiceClient(process.Id);
					// A process that yields no client keeps this empty, so it can match only an
					// empty wanted id.
					string runningId = string.Empty;
					if (singleInstanceServiceClient != null)
					{
						runningId = singleInstanceServiceClient.GetID();
						singleInstanceServiceClient.Close();
					}
					if (runningId == "admin")
					{
						return false;
					}
					// A null additionalId falls back to this process's own current ID.
					string wantedId = additionalId ?? Program.CurrentID;
					if (runningId == wantedId)
					{
						result = false;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the drive ids reported by the last matching instance, or null when none matched;
		/// an empty array means a match with no Usb windows.
		/// </summary>
		private static string[] GetFlashDrives(string additionalId)
		{
			Process[] processesByName = Process.GetProcessesByName("CleanMyPC");
			int id = Process.GetCurrentProcess().Id;
			string[] result = null;
			foreach (Process process in processesByName)
			{
				if (process.Id != id)
				{
					SingleInstanceServiceClient singleInstanceServiceClient = WCFClientHelper.CreateSingleInstanceServiceClient(process.Id);
					if (singleInstanceServiceClient != null)
					{
						if (singleInstanceServiceClient.GetID() == additionalId)
						{
							result = singleInstanceServiceClient.GetFlashDrives();
						}
						singleInstanceServiceClient.Close();
					}
				}
			}
			return result;
		}

		/// <summary>
		/// True as soon as any other instance reports the literal ID "admin".
		/// </summary>
		public static bool ExistsAdminInstance()
		{
			bool result = false;
			Process[] processesByName = Process.GetProcessesByName("CleanMyPC");
			int id = Process.GetCurrentProcess().Id;
			foreach (Process process in processesByName)
			{
				if (process.Id != id)
				{
					SingleInstanceServiceClient singleInstanceServiceClient = WCFClientHelper.CreateSingleInstanceServiceClient(process.Id);
					string runningId = string.Empty;
					if (singleInstanceServiceClient != null)
					{
						runningId = singleInstanceServiceClient.GetID();
					}
					if (runningId == "admin")
					{
						return true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Matches the Trash enum name that Trash instances use as their ID.
		/// </summary>
		public static bool ExistsNonAdminTrashInstance()
		{
			bool result = false;
			Process[] processesByName = Process.GetProcessesByName("CleanMyPC");
			int id = Process.GetCurrentProcess().Id;
			foreach (Process process in processesByName)
			{
				if (process.Id != id)
				{
					SingleInstanceServiceClient singleInstanceServiceClient = WCFClientHelper.CreateSingleInstanceServiceClient(process.Id);
					string runningId = string.Empty;
					if (singleInstanceServiceClient != null)
					{
						runningId = singleInstanceServiceClient.GetID();
					}
					if (runningId == AutomaticCleanUp.AutomaticCleanUpType.Trash.ToString())
					{
						return true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Matches the Usb enum name that Usb instances use as their ID.
		/// </summary>
		public static bool ExistsNonAdminUsbInstance()
		{
			bool result = false;
			Process[] processesByName = Process.GetProcessesByName("CleanMyPC");
			int id = Process.GetCurrentProcess().Id;
			foreach (Process process in processesByName)
			{
				if (process.Id != id)
				{
					SingleInstanceServiceClient singleInstanceServiceClient = WCFClientHelper.CreateSingleInstanceServiceClient(process.Id);
					string runningId = string.Empty;
					if (singleInstanceServiceClient != null)
					{
						runningId = singleInstanceServiceClient.GetID();
					}
					if (runningId == AutomaticCleanUp.AutomaticCleanUpType.Usb.ToString())
					{
						return true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Trash and Usb ids yield to any existing Trash or Usb instance, so a Trash launch also
		/// defers to a running Usb one. Every other id yields only to an admin instance.
		/// "--manage-trusted-apps" forces the first-instance path. The result stays true even when
		/// StartWcfService throws, because the catch only reports the error.
		/// </summary>
		public static bool InitializeAsFirstInstance(string id)
		{
			Program.InternalLog("Begin InitializeAsFirstInstance: " + id + " ...");
			// The arguments are copied into a list so they can be searched with Contains and
			// indexed.
			List<string> list = new List<string>();
			string[] commandLineArgs = Environment.GetCommandLineArgs();
			bool flag;
			foreach (string text in commandLineArgs)
			{
				list.Add(text);
			}
			flag = true;
			if (id == AutomaticCleanUp.AutomaticCleanUpType.Trash.ToString() || id == AutomaticCleanUp.AutomaticCleanUpType.Usb.ToString())
			{
				if (!Program.existsNonAdminTrashInstance && !Program.existsNonAdminUsbInstance)
				{
					flag = true;
				}
				else
				{
					flag = false;
				}
			}
			else if (!Program.existAdminInstance)
			{
				flag = true;
			}
			else
			{
				flag = false;
			}
			if (flag || list.Contains("--manage-trusted-apps"))
			{
				Program.InternalLog("InitializeAsFirstInstance: " + id + " - InitializeAsFirstInstance");
				flag = true;
				try
				{
					Program.InternalLog("InitializeAsFirstInstance: " + id + " - StartWcfService");
					StartWcfService();
					// CurrentID is set only after the host starts, so GetID on this host returns
					// the new id from then on.
					Program.CurrentID = id;
				}
				catch (Exception ex)
				{
					Program.InternalLog("InitializeAsFirstInstance: " + id + " - Failed StartWcfService: ");
					try
					{
						Program.InternalLog("InitializeAsFirstInstance: " + id + " - Failed Report StartWcfService Start");
						// The exception text is appended to the settings file path; if that write
						// also fails, it goes to the internal log instead.
						System.IO.File.AppendAllText(Project.SetingsFilePath, ex.ToString());
						System.IO.File.AppendAllText(Project.SetingsFilePath, Environment.NewLine);
					}
					catch (Exception)
					{
						Program.InternalLog("InitializeAsFirstInstance: " + id + " - Failed Report StartWcfService No Report: " + ex.ToString());
					}
				}
			}
			else
			{
				Program.InternalLog("InitializeAsFirstInstance: " + id + " - InitializeAsSecondInstance");
				if (id == AutomaticCleanUp.AutomaticCleanUpType.Trash.ToString() || id == AutomaticCleanUp.AutomaticCleanUpType.Usb.ToString())
				{
					// list[0] is the executable path, so with "-o" and at least three entries
					// list[2] is read as a drive id. Example: "CleanMyPC.exe -o X" gives list[2] =
					// "X".
					if (list.Contains("-o") && list.Count > 2)
					{
						List<string> shownDrives = new List<string>();
						// The running instance reports which drives already have a Usb window
						// open.
						string[] flashDrives = GetFlashDrives(id);
						if (flashDrives != null)
						{
							shownDrives = new List<string>(flashDrives);
						}
						// The arguments are forwarded when a new window is requested, when the
						// drive is not yet shown, or for Trash. Otherwise the instance only
						// activates the window already showing list[2].
						if (list.Contains(Common.CommandLine.NewWindowArgument()) || (!shownDrives.Contains(list[2]) || id == AutomaticCleanUp.AutomaticCleanUpType.Trash.ToString()))
						{
							SignalFirstInstance(commandLineArgs, id);
						}
						else
						{
							ActivateFirstInstance(id, list[2]);
						}
					}
					else if (id == AutomaticCleanUp.AutomaticCleanUpType.Trash.ToString())
					{
						// Without a drive argument, Trash still forwards its arguments, while Usb
						// only brings the first instance's main window forward.
						SignalFirstInstance(commandLineArgs, id);
					}
					else
					{
						ActivateFirstInstance(id, null);
					}
				}
				else
				{
					Program.InternalLog("InitializeAsFirstInstance: " + id + " - SignalFirstInstance args = " + string.Concat(commandLineArgs));
					// Other ids forward the whole command line to the instance reporting the same
					// id.
					SignalFirstInstance(commandLineArgs, id);
					Program.InternalLog("InitializeAsFirstInstance: " + id + " - SignalFirstInstance Done");
				}
			}
			Program.InternalLog("InitializeAsFirstInstance: " + id + " Finished");
			return flag;
		}

		/// <summary>
		/// Assigned by StartWcfService and read by Cleanup; stays null until the host starts.
		/// </summary>
		private static WCFHostParameters singleInstanceServiceParams;
	}
}
