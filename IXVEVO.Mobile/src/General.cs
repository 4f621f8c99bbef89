using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Xml.XPath;
using IXVEVO.Mobile.Helper;
using Environment = System.Environment;
using File = System.IO.File;
using Path = System.IO.Path;
#if !PublicExports

namespace IXVEVO.Mobile
{
	internal sealed class General
	{
		public General()
		{
		}

		private void SettingChangingEventHandler(object sender,
			System.Configuration.SettingChangingEventArgs e)
		{
		}

		private void SettingsSavingEventHandler(object sender,
			System.ComponentModel.CancelEventArgs e)
		{
		}
	}
}
#endif // !PublicExports
