using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using IXVEVO.Mobile.Data;
using IXVEVO.Mobile.Helper;

namespace IXVEVO.Mobile.Usage
{
    /// <summary>
    /// The mobile broadband sessions kept in the session-log database, for the usage history
    /// window: list them, clear them, or export them to a CSV file.
    /// </summary>
    public class UsageHistoryViewModel : ViewModelBase
    {
        /// <summary>
        /// The logged sessions in the order they were logged; none when the database can't be read.
        /// </summary>
        public List<cynotroSessionLog> SessionLogs
        {
            get
            {
                try
                {
                    using (var context = new cynotroSessionLogEntities(IXVEVO.Mobile.Data.Helper.SessionLogDBConn))
                    {
                        return context.cynotroSessionLogs.OrderBy(s => s.recordindex).ToList();
                    }
                }
                catch (Exception ex)
                {
                    Global.Log.Error("SessionLogs: " + ex.Message);
                    return new List<cynotroSessionLog>();
                }
            }
        }

        public void DeleteAllSessionLogs()
        {
            Global.Log.TraceIn();
            using (var context = new cynotroSessionLogEntities(IXVEVO.Mobile.Data.Helper.SessionLogDBConn))
            {
                foreach (cynotroSessionLog sessionLog in context.cynotroSessionLogs.ToList())
                {
                    context.DeleteObject(sessionLog);
                }
                context.SaveChanges();
            }
            OnPropertyChanged("SessionLogs");
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Writes one CSV line per session (index, date and time, duration in seconds, bytes sent,
        /// received and in total, roaming) after a header line; 0 on success, -1 on failure.
        /// </summary>
        public long ExportLog(string fileName)
        {
            Global.Log.TraceIn("fileName={0}", fileName);
            long result = 0;
            try
            {
                var csv = new StringBuilder("Session,Date,Duration,Sent,Received,Total,Roaming" + Environment.NewLine);
                using (var context = new cynotroSessionLogEntities(IXVEVO.Mobile.Data.Helper.SessionLogDBConn))
                {
                    foreach (cynotroSessionLog sessionLog in context.cynotroSessionLogs.OrderBy(s => s.recordindex))
                    {
                        csv.AppendLine(String.Join(",", new string[] {
                            sessionLog.recordindex.ToString(),
                            StringHelper.FormatStringForCSV(sessionLog.datetime.HasValue ? sessionLog.datetime.Value.ToString() : String.Empty),
                            sessionLog.durationsecs.ToString(),
                            sessionLog.datasentbytes.ToString(),
                            sessionLog.datareceivedbytes.ToString(),
                            sessionLog.datatotalbytes.ToString(),
                            sessionLog.roaming.ToString() }));
                    }
                }
                File.WriteAllText(fileName, csv.ToString());
            }
            catch (Exception ex)
            {
                Global.Log.Error("ExportLog: " + ex.Message);
                result = -1;
            }
            Global.Log.TraceOut("Returning {0}", result);
            return result;
        }
    }
}
