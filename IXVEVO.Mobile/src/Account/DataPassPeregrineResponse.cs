/*
 * Runs one request/response exchange with the server, where a derived class supplies the request
 * URL and parses the reply. The constructor stores the transaction type, base URL, device id and
 * language that ExecuteRequest later passes to RequestUrl. ExecuteRequest gets the reply text from
 * the emulator when DataPassPeregrine.Emulator is set, and from the web otherwise. It then fills
 * AlertCodes from the reply's XML and hands the same text to ParseResponse. In emulator mode,
 * values are read back out of the request URL text to choose and feed the emulator call that
 * matches TransactionType.
 */
namespace IXVEVO.Mobile.Account
{
	using System;
	using System.Collections.Generic;
	using System.Xml;
	using IXVEVO.Mobile.Helper;

	public abstract class DataPassPeregrineResponse
	{
		/*-----------------------------------------------------------------------------------------
		 * Protected Methods
		 *---------------------------------------------------------------------------------------*/

		#region Protected

		protected abstract bool ParseResponse(string response);
		/// <summary>
		/// A null result makes ExecuteRequest log an error and skip both parse steps, so AlertCodes
		/// is left as it was.
		/// </summary>
		protected abstract Uri RequestUrl(string baseUrl, string deviceId, string language);

		#endregion

		/*-----------------------------------------------------------------------------------------
		 * Instance
		 *---------------------------------------------------------------------------------------*/

		#region Instance

		public DataPassPeregrineResponse(DataPassPeregrine.TransactionType transactionType, string baseUrl, string deviceId, string language)
		{
			Global.Log.TraceIn("transactionType={0}, baseUrl={1}, deviceId={2}, language={3}",
				transactionType, baseUrl, deviceId, StringHelper.NullProxy(language));
			TransactionType = transactionType;
			BaseUrl = baseUrl;
			DeviceId = deviceId;
			Language = language;
			Global.Log.TraceOut();
		}

		#endregion

		/*-----------------------------------------------------------------------------------------
		 * Public
		 *---------------------------------------------------------------------------------------*/

		#region Public

		public List<DataPassPeregrine.AlertCode> AlertCodes { get; private set; }

		public DataPassPeregrine.TransactionType TransactionType { get; private set; }

		#endregion

		/*-----------------------------------------------------------------------------------------
		 * Protected
		 *---------------------------------------------------------------------------------------*/

		#region Protected

		protected string BaseUrl { get; private set; }
		protected string DeviceId { get; private set; }
		/// <summary>
		/// Alert codes are parsed before ParseResponse, so a derived parser can already read
		/// AlertCodes. The bool returned by ParseResponse is not used here. Malformed XML makes
		/// LoadXml throw out of this method before ParseResponse runs.
		/// </summary>
		protected void ExecuteRequest()
		{
			Global.Log.TraceIn();
			string response = null;
			Uri requestUrl = RequestUrl(BaseUrl, DeviceId, Language);
			Global.Log.Verbose("Requested URL: {0}", requestUrl == null ? StringHelper.NullProxy(null) : requestUrl.ToString());
			if (requestUrl == null)
			{
				Global.Log.Error("Null request string returned from derived class");
			}
			else
			{
				// A set emulator takes precedence, so no web request is made while it is present.
				if (DataPassPeregrine.Emulator != null)
				{
					if ((response = GetEmulatorResponse(requestUrl)) == null)
					{
						Global.Log.Error("Null response obtained from emulator");
					}
				}
				else
				{
					if ((response = DataPassPeregrine.GetWebPage(requestUrl)) == null)
					{
						Global.Log.Error("Null response obtained from Web");
					}
				}
			}
			if (response != null)
			{
				ParseAlertCodes(response);
				ParseResponse(response);
			}
			Global.Log.TraceOut();
		}
		protected string Language { get; private set; }

		#endregion

		/*-----------------------------------------------------------------------------------------
		 * Private
		 *---------------------------------------------------------------------------------------*/

		#region Private

		private void ParseAlertCodes(string response)
		{
			Global.Log.TraceIn("response={0}", response);
			// An empty reply leaves AlertCodes unchanged, which is null if no reply was parsed
			// before. A non-empty reply replaces the list on each call.
			if (!string.IsNullOrEmpty(response))
			{
				AlertCodes = new List<DataPassPeregrine.AlertCode>();
				XmlDocument xmlDocument = new XmlDocument();
				if (xmlDocument != null)
				{
					// With no resolver, external DTDs and entities named in the reply are not
					// fetched while loading.
					xmlDocument.XmlResolver = null;
					xmlDocument.LoadXml(response);
					XmlNode xmlDocumentElement = xmlDocument.DocumentElement;
					if (xmlDocumentElement != null)
					{
						int i = 0;
						// The path is relative to the root element and matches code elements at
						// any depth below its alerts children. For example,
						// <r><alerts><a><code>5</code></a></alerts></r> yields one code, 5.
						foreach (XmlNode xmlNode in xmlDocumentElement.SelectNodes("alerts//code"))
						{
							AlertCodes.Add((DataPassPeregrine.AlertCode)StringHelper.ParseUInt(xmlNode.InnerText));
							Global.Log.Verbose("DataPassPeregrineResponse.AlertCodes[{0}] = {1}", i++, xmlNode.InnerText);
						}
					}
				}
			}
			Global.Log.TraceOut();
		}

		private string GetEmulatorResponse(Uri requestUrl)
		{
			string request = requestUrl == null ? null : requestUrl.ToString();
			Global.Log.TraceIn("request={0}", StringHelper.NullProxy(request));
			string response = null;
			// With no emulator or no request text, null is returned and ExecuteRequest logs a null
			// emulator response.
			if (DataPassPeregrine.Emulator != null && request != null)
			{
				try
				{
					switch (TransactionType)
					{
						case DataPassPeregrine.TransactionType.AccountStatus:
							response = DataPassPeregrine.Emulator.GetAccountStatus();
							break;
						case DataPassPeregrine.TransactionType.AccountUpdate:
							// AccountUpdate reads its value from "actionCode=" in the URL, and
							// GetCode reads a number from "code=".
							response = DataPassPeregrine.Emulator.GetAccountUpdate(GetActionCodeParam(request, "actionCode="));
							break;
						case DataPassPeregrine.TransactionType.DeviceRegistered:
							response = DataPassPeregrine.Emulator.GetDeviceRegistered();
							break;
						case DataPassPeregrine.TransactionType.FinalizeProvisioning:
							response = DataPassPeregrine.Emulator.GetFinalizeProvisioning();
							break;
						case DataPassPeregrine.TransactionType.GetCode:
							response = DataPassPeregrine.Emulator.GetCode((DataPassPeregrine.AlertCode)GetUIntParam(request, "code="));
							break;
						case DataPassPeregrine.TransactionType.ParameterList:
							response = DataPassPeregrine.Emulator.GetParameterList();
							break;
						default:
							// An unhandled transaction type leaves the response null after logging
							// its name and hex value.
							Global.Log.Warning("Unknown DataPassPeregrine transaction type {0} (0x{1:X8})", TransactionType.ToString(), (uint)TransactionType);
							break;
					}
				}
				catch (Exception e)
				{
					// Any exception from an emulator call is logged as a warning, and null is
					// returned instead.
					Global.Log.Warning(e.Message);
				}
			}
			Global.Log.TraceOut("Returning: {0}", StringHelper.NullProxy(response));
			return response;
		}

		/// <summary>
		/// Finds the first occurrence of flag and returns the run of letters and digits right after
		/// it. For example, "…?actionCode=Activate&amp;x=1" with "actionCode=" gives "Activate". It
		/// returns null if the flag is absent or the request is not longer than the flag. It
		/// returns an empty string if a non-alphanumeric character follows the flag.
		/// </summary>
		static private string GetStringParam(string request, string flag)
		{
			Global.Log.TraceIn("request={0}, flag={1}", StringHelper.NullProxy(request), StringHelper.NullProxy(flag));
			string paramString = null;
			if (!string.IsNullOrEmpty(request) && !string.IsNullOrEmpty(flag) && request.Length > flag.Length)
			{
				int i1 = request.IndexOf(flag);
				if (i1 >= 0)
				{
					i1 += flag.Length;
					int i2 = i1;
					while (i2 < request.Length && Char.IsLetterOrDigit(request, i2)) i2++;
					if (i1 <= i2)
					{
						paramString = request.Substring(i1, i2 - i1).Trim();
					}
				}
			}
			Global.Log.TraceOut("Returning: {0}", StringHelper.NullProxy(paramString));
			return paramString;
		}

		/// <summary>
		/// A missing, empty or unrecognised value makes Enum.Parse throw, and the empty catch turns
		/// that into ActionCode.Unknown. A numeric string such as "7" parses to that value even if
		/// no member is named for it.
		/// </summary>
		static private ActionCode GetActionCodeParam(string request, string flag)
		{
			Global.Log.TraceIn("request={0}, flag={1}", StringHelper.NullProxy(request), StringHelper.NullProxy(flag));
			ActionCode actionCode = ActionCode.Unknown;
			string actionCodeString = GetStringParam(request, flag);
			try { actionCode = (ActionCode)Enum.Parse(typeof(ActionCode), actionCodeString); }
			catch { }
			Global.Log.TraceOut("Returning: {0}", actionCode);
			return actionCode;
		}

		static private uint GetUIntParam(string request, string flag)
		{
			Global.Log.TraceIn("request={0}, flag={1}", StringHelper.NullProxy(request), StringHelper.NullProxy(flag));
			uint paramUInt = StringHelper.ParseUInt(GetStringParam(request, flag));
			Global.Log.TraceOut("Returning: {0}", paramUInt);
			return paramUInt;
		}

		#endregion
	}
}
