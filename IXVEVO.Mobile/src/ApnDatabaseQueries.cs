using System.Collections.Generic;
using System.Linq;
using IXVEVO.Mobile.Data;

namespace IXVEVO.Mobile
{
    /// <summary>
    /// Reads the APN database that DBUpdate installs: its carrier records and its revisions. Each
    /// call opens the database and closes it again.
    /// </summary>
    public class ApnDatabaseQueries
    {
        /// <summary>
        /// All carrier records, in the database's record order.
        /// </summary>
        public List<cynotroCarrier> GetRecords()
        {
            using (cynotroNapEntities napEntities = new cynotroNapEntities(IXVEVO.Mobile.Data.Helper.NapDBConn))
            {
                return napEntities.cynotroCarriers.OrderBy(carrier => carrier.recordindex).ToList();
            }
        }

        /// <summary>
        /// The database's schema revision.
        /// </summary>
        public long GetApnDataBaseRevision()
        {
            using (cynotroNapEntities napEntities = new cynotroNapEntities(IXVEVO.Mobile.Data.Helper.NapDBConn))
            {
                return napEntities.VersionDB;
            }
        }

        /// <summary>
        /// The revision of the database's data.
        /// </summary>
        public long GetApnDataRevision()
        {
            using (cynotroNapEntities napEntities = new cynotroNapEntities(IXVEVO.Mobile.Data.Helper.NapDBConn))
            {
                return napEntities.VersionData;
            }
        }
    }
}
