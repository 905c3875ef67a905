/*
 * Serves the requests that other CleanMyPC processes send to this instance. Single instance mode
 * means one service object answers every call. GetFlashDrives waits on the UI dispatcher to read
 * the open windows. ActivateWindow and SendArguments queue their work with BeginInvoke and return
 * before that work runs.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using CleanMyPC.OperationWindows;

namespace CleanMyPC.WCFServices.SingleInstance
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public class SingleInstanceService : ISingleInstanceService
	{
		public string[] GetFlashDrives()
		{
			List<string> flashes = new List<string>();
			// Invoke blocks until the UI thread finishes, so flashes is filled before ToArray
			// runs.
			App.CurrentApp.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
			{
				foreach (object window in Application.Current.Windows)
				{
					AutomaticCleanUp automaticCleanUp = window as AutomaticCleanUp;
					if (automaticCleanUp != null && automaticCleanUp.automaticCleanUpType == AutomaticCleanUp.AutomaticCleanUpType.Usb)
					{
						flashes.Add(automaticCleanUp.pnpID);
					}
				}
			}));
			return flashes.ToArray();
		}

		public void ActivateWindow(string param = null)
		{
			if (App.CurrentApp != null)
			{
				App.CurrentApp.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
				{
					if (param == null)
					{
						App.CurrentApp.MainWindow.Activate();
						// Turning Topmost on and then off pushes the window to the front without
						// leaving it pinned there.
						App.CurrentApp.MainWindow.Topmost = true;
						App.CurrentApp.MainWindow.Topmost = false;
						return;
					}
					foreach (object window in Application.Current.Windows)
					{
						AutomaticCleanUp automaticCleanUp = window as AutomaticCleanUp;
						if (automaticCleanUp != null && automaticCleanUp.automaticCleanUpType == AutomaticCleanUp.AutomaticCleanUpType.Usb && automaticCleanUp.pnpID == param)
						{
							automaticCleanUp.Activate();
						}
					}
				}));
			}
		}

		public string GetID()
		{
			return Program.CurrentID;
		}

		public void SendArguments(string[] args)
		{
			// The arguments are copied into a list that the deferred delegate captures and hands
			// to SignalExternalCommandLineArgs.
			List<string> newArgs = new List<string>();
			string[] array = args;
			for (int i = 0; i < array.Length; i++)
			{
				string item = array[i];
				newArgs.Add(item);
			}
			if (App.CurrentApp != null)
			{
				App.CurrentApp.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
				{
					App.CurrentApp.SignalExternalCommandLineArgs(newArgs);
					try
					{
						App.CurrentApp.MainWindow.Topmost = true;
						App.CurrentApp.MainWindow.Activate();
						App.CurrentApp.MainWindow.Topmost = false;
					}
					catch (Exception ex)
					{
						Console.WriteLine(ex);
					}
				}));
			}
		}
	}
}
