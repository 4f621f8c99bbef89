/*
 * Holds one entry from a mobile network selection scan: PLMN code, display name, a flag set of
 * registration states and a flag set of radio data classes. Boolean properties such as IsRoaming
 * and IsForbidden each read one bit of State. Technology folds DataClass into a single
 * bearer-class resource string using the static Is2G, Is3G and Is4G masks. Items round-trip
 * through XML with ToXml and FromXml, which write and read one child element per field, and they
 * compare by value through the three Equals overloads.
 */
using System;
using System.Text;
using System.Xml;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// Object class to view, write and store Network Selection Scan result
    /// </summary>
    public class NetworkSelectionScanItem
    {
        /// <summary>
        /// Constants
        /// </summary>
        public const string XmlNodeName = "NetworkSelectionScanItem";
        /// <summary>
        /// ToXml and FromXml share these element names. If one is changed, FromXml no longer finds
        /// elements that ToXml wrote under the old name.
        /// </summary>
        private const string PlmnNodeName = "Plmn";
        private const string NameNodeName = "Name";
        private const string StateNodeName = "State";
        private const string DataClassNodeName = "DataClass";
        /// <summary>
        /// These three masks hold the same flags that Is2G, Is3G and Is4G test, so a change to any
        /// grouping must be made in both places.
        /// </summary>
        public const DataClassType DataClass2G = DataClassType.Gprs | DataClassType.Edge | DataClassType.OneXRtt | DataClassType.OneX3Rtt | DataClassType.Gsm;
        public const DataClassType DataClass3G = DataClassType.Umts | DataClassType.Hsdpa | DataClassType.Hsupa | DataClassType.OneXEvdo | DataClassType.OneXEvdoRevA | DataClassType.OneXEvdv | DataClassType.OneXEvdoRevB | DataClassType.HspaPlus;
        public const DataClassType DataClass4G = DataClassType.Lte;

        /// <summary>
        /// Called by FromXml, which fills the properties after construction.
        /// </summary>
        private NetworkSelectionScanItem()
        {
            Global.Log.TraceIn();

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Stores the four values as given, without validation. A null plmn or name is accepted,
        /// and that element is later left out by ToXml.
        /// </summary>
        public NetworkSelectionScanItem(string plmn, string name, NetworkSelectionScanItemState state, DataClassType dataClass)
        {
            Global.Log.TraceIn("plmn={0}, name={1}, state={2}, dataClass={3}",
                               StringHelper.NullProxy(plmn), StringHelper.NullProxy(name), state, dataClass);

            this.Plmn = plmn;
            this.Name = name;
            this.State = state;
            this.DataClass = dataClass;

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Copy construct
        /// </summary>
        /// <param name="networkSelectionScanItem"></param>
        public NetworkSelectionScanItem(NetworkSelectionScanItem networkSelectionScanItem)
        {
            // The argument is logged before the null check, so a null item is traced as null and
            // then rejected with ArgumentNullException.
            Global.Log.TraceIn("networkSelectionScanItem={0}",
                               StringHelper.NullProxy(networkSelectionScanItem == null ? null : networkSelectionScanItem.ToString()));

            if (networkSelectionScanItem == null)
            {
                throw new ArgumentNullException("networkSelectionScanItem");
            }
            this.Plmn = networkSelectionScanItem.Plmn;
            this.Name = networkSelectionScanItem.Name;
            this.State = networkSelectionScanItem.State;
            this.DataClass = networkSelectionScanItem.DataClass;

            Global.Log.TraceOut();
        }

        public string Plmn
        {
            get;
            private set;
        }

        /// <summary>
        /// Only this class can set Plmn, while Name, State and DataClass are settable from anywhere
        /// in the assembly.
        /// </summary>
        public string Name
        {
            get;
            internal set;
        }

        public NetworkSelectionScanItemState State
        {
            get;
            internal set;
        }

        public DataClassType DataClass
        {
            get;
            internal set;
        }


        /// <summary>
        /// Helper function return true if dataClass contain 2G technologies
        /// </summary>
        /// <param name="dataClass"></param>
        /// <returns></returns>
        public static bool Is2G(DataClassType dataClass)
        {
            // One overlapping bit is enough. For example, Gsm | Lte returns true here and also
            // from Is4G.
            return ((dataClass & (DataClassType.Gprs |
                                      DataClassType.Edge |
                                      DataClassType.OneXRtt |
                                      DataClassType.OneX3Rtt |
                                      DataClassType.Gsm)) != 0);
        }

        /// <summary>
        /// Helper function return true if dataClass contain 3G technologies
        /// </summary>
        /// <param name="dataClass"></param>
        /// <returns></returns>
        public static bool Is3G(DataClassType dataClass)
        {
            return ((dataClass & (DataClassType.Umts |
                                      DataClassType.Hsdpa |
                                      DataClassType.Hsupa |
                                      DataClassType.OneXEvdo |
                                      DataClassType.OneXEvdoRevA |
                                      DataClassType.OneXEvdv |
                                      DataClassType.OneXEvdoRevB |
                                      DataClassType.HspaPlus)) != 0);
        }

        /// <summary>
        /// Helper function return true if dataClass contain 4G technologies
        /// </summary>
        /// <param name="dataClass"></param>
        /// <returns></returns>
        public static bool Is4G(DataClassType dataClass)
        {
            return ((dataClass & DataClassType.Lte) != 0);
        }

        /// <summary>
        /// Helper function return summarized technology string according to DataClass
        /// </summary>
        public string Technology
        {
            get
            {
                string technology = string.Empty;
                bool is2G = NetworkSelectionScanItem.Is2G(this.DataClass);
                bool is3G = NetworkSelectionScanItem.Is3G(this.DataClass);
                bool is4G = NetworkSelectionScanItem.Is4G(this.DataClass);

                // 4G is checked first and wins over everything else, then the 2G and 3G
                // combination. DataClass = Gsm | Umts gives BearerClass2G3G, Lte | Umts gives
                // BearerClass4G, and None or bits outside all three masks leave the empty string.
                if (is4G)
                {
                    technology = Strings.BearerClass4G;
                }
                else if (is2G && is3G)
                {
                    technology = Strings.BearerClass2G3G;
                }
                else if (is2G)
                {
                    technology = Strings.BearerClass2G;
                }
                else if (is3G)
                {
                    technology = Strings.BearerClass3G;
                }

                return technology;
            }
        }

        public bool IsRoaming
        {
            get
            {
                // Roaming means the Home bit is clear. So State = None reads as roaming, and State
                // = Home | Visible does not.
                return ((this.State & NetworkSelectionScanItemState.Home) == 0);
            }
            internal set
            {
                // The setter touches only the Home bit. Setting true on Home | Visible leaves
                // Visible, setting false adds Home back, and all other flags are kept.
                if (value)
                {
                    this.State &= ~NetworkSelectionScanItemState.Home;
                }
                else
                {
                    this.State |= NetworkSelectionScanItemState.Home;
                }
            }
        }

        public bool IsPreferred
        {
            get
            {
                return ((this.State & NetworkSelectionScanItemState.Preferred) != 0);
            }
        }

        public bool IsForbidden
        {
            get
            {
                return ((this.State & NetworkSelectionScanItemState.Forbidden) != 0);
            }
        }

        public bool IsVisible
        {
            get
            {
                return ((this.State & NetworkSelectionScanItemState.Visible) != 0);
            }
        }

        public bool IsRegistered
        {
            get
            {
                return ((this.State & NetworkSelectionScanItemState.Registered) != 0);
            }
        }

        /// <summary>
        /// Produces a one-line form such as (Plmn=..., Name=..., State=..., DataClass=...), with
        /// null strings passed through StringHelper.NullProxy. The constructors and FromXml use it
        /// in their trace output.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("(Plmn={0}", StringHelper.NullProxy(this.Plmn));
            sb.AppendFormat(", Name={0}", StringHelper.NullProxy(this.Name));
            sb.AppendFormat(", State={0}", this.State.ToString());
            sb.AppendFormat(", DataClass={0})", this.DataClass.ToString());

            return sb.ToString();
        }

        /// <summary>
        /// Appends a child element named rootName, or XmlNodeName when rootName is null, under
        /// parent and fills it with the fields. It returns that element, or null after the first
        /// append that fails.
        /// </summary>
        public XmlNode ToXml(XmlNode parent, string rootName)
        {
            Global.Log.TraceIn("parent={0}, rootName={1}",
                               StringHelper.NullProxy(parent == null ? null : parent.ToString()),
                               StringHelper.NullProxy(rootName));

            XmlNode xmlNode = null;
            XmlNode child = null;

            // A null parent throws ArgumentNullException, but only after the TraceIn above has
            // logged it.
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            // Each step runs only if the previous one succeeded. Plmn and Name are skipped when
            // null rather than written empty, while State and DataClass are always written as
            // their enum ToString text. Elements appended before a failing step are not removed
            // here, so a null return can leave a partial element under parent.
            if ((child = XmlHelper.AppendNode(parent, rootName ?? NetworkSelectionScanItem.XmlNodeName)) == null)
            {
                Global.Log.Error("Failed to append <{0}> node", rootName ?? NetworkSelectionScanItem.XmlNodeName);
            }
            else if (this.Plmn != null
                && XmlHelper.AppendNode(child, NetworkSelectionScanItem.PlmnNodeName, this.Plmn) == null)
            {
                Global.Log.Error("Failed to append <{0}> node", NetworkSelectionScanItem.PlmnNodeName);
            }
            else if (this.Name != null
                && XmlHelper.AppendNode(child, NetworkSelectionScanItem.NameNodeName, this.Name) == null)
            {
                Global.Log.Error("Failed to append <{0}> node", NetworkSelectionScanItem.NameNodeName);
            }
            else if (XmlHelper.AppendNode(child, NetworkSelectionScanItem.StateNodeName, this.State.ToString()) == null)
            {
                Global.Log.Error("Failed to append <{0}> node", NetworkSelectionScanItem.StateNodeName);
            }
            else if (XmlHelper.AppendNode(child, NetworkSelectionScanItem.DataClassNodeName, this.DataClass.ToString()) == null)
            {
                Global.Log.Error("Failed to append <{0}> node", NetworkSelectionScanItem.DataClassNodeName);
            }
            else
            {
                xmlNode = child;
            }

            Global.Log.TraceOut("Returning: {0}", StringHelper.NullProxy(xmlNode == null ? null : xmlNode.ToString()));

            return xmlNode;
        }

        /// <summary>
        /// Builds an item from the children of root, using the element names ToXml writes. The name
        /// of root itself is not checked, so any element with those children is read.
        /// </summary>
        public static NetworkSelectionScanItem FromXml(XmlNode root)
        {
            Global.Log.TraceIn("root={0}", StringHelper.NullProxy(root == null ? null : root.ToString()));

            NetworkSelectionScanItem networkSelectionScanTask = null;

            if (root == null)
            {
                throw new ArgumentNullException("root");
            }
            if ((networkSelectionScanTask = new NetworkSelectionScanItem()) == null)
            {
                Global.Log.Error("Failed to allocation NetworkSelectionScanItem object");
            }
            else
            {
	            networkSelectionScanTask.Plmn = XmlHelper.GetString(root, PlmnNodeName);
	            networkSelectionScanTask.Name = XmlHelper.GetString(root, NameNodeName);
	            // None is passed to GetEnum as the fallback for both enums. An item whose State
	            // ends up None reads as roaming.
	            networkSelectionScanTask.State = XmlHelper.GetEnum<NetworkSelectionScanItemState>(root, StateNodeName, NetworkSelectionScanItemState.None);
                networkSelectionScanTask.DataClass = XmlHelper.GetEnum<DataClassType>(root, DataClassNodeName, DataClassType.None);
            }

            Global.Log.TraceOut("Returning: {0}", StringHelper.NullProxy(networkSelectionScanTask == null ? null : networkSelectionScanTask.ToString()));

            return networkSelectionScanTask;
        }

	/// <summary>
	/// Determines whether the specified item instances are considered equal.
	/// </summary>
	/// <param name="itemA">The first item to compare.</param>
	/// <param name="itemB">The second item to compare.</param>
	/// <returns>Returns true if itemA and itemB are considered equal; 
	/// otherwise, false.</returns>
	public static bool Equals( NetworkSelectionScanItem itemA, NetworkSelectionScanItem itemB )
	{
		// Two nulls are equal and one null is not. Otherwise the per-field instance Equals
		// decides.
		bool equals = false;

		if ( itemA == null )
		{
			equals = ( itemB == null );
		}
		else if ( itemB == null )
		{
			equals = false;
		}
		else if ( object.ReferenceEquals( itemA, itemB ) )
		{
			equals = true;
		}
		else
		{
			equals = ( itemA.Equals( itemB ) );
		}

        return equals;
	}

	/// <summary>
	/// Determines whether the specified System.Object is equal 
	/// to the current NetworkSelectionScanItem.
	/// </summary>
	/// <param name="obj">The System.Object to compare with the 
	/// current NetworkSelectionScanItem.</param>
	/// <returns>Returns true if obj refers to the current 
	/// NetworkSelectionScanItem; otherwise, false.</returns>
	public override bool Equals( object obj )
	{
		bool		equals = false;

		if ( obj != null )
		{
			if ( object.ReferenceEquals( this, obj ) )
			{
				equals = true;
			}
			else
			{
				// The is test also accepts subclasses; any other type gives false.
				if ( obj is NetworkSelectionScanItem )
				{
					// The cast selects the Equals(NetworkSelectionScanItem) overload, so the field
					// comparison lives in one place.
					equals = Equals( (NetworkSelectionScanItem) obj );
				}
			}
		}

        return equals;
	}

	/// <summary>
	/// Determines whether the specified NetworkSelectionScanItem is 
	/// equal to the current NetworkSelectionScanItem.
	/// </summary>
	/// <param name="item">The NetworkSelectionScanItem to compare with the 
	/// current NetworkSelectionScanItem.</param>
	/// <returns>Returns true if item refers to the current 
	/// NetworkSelectionScanItem; otherwise, false.</returns>
	public bool Equals( NetworkSelectionScanItem item )
	{
		bool		equals = false;

		if ( item != null )
		{
			if ( object.ReferenceEquals( this, item ) )
			{
				equals = true;
			}
			else
			{
                // All four fields must match. String == compares Plmn and Name by content, so two
                // separately parsed items with equal text compare equal.
                if (((this.Plmn == item.Plmn) && (this.Name == item.Name))
                    && (this.State == item.State) && (this.DataClass == item.DataClass))
					equals = true;
			}
		}

        return equals;
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
    }
}
