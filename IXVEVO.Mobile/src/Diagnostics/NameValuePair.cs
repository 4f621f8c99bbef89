namespace IXVEVO.Mobile.Diagnostics
{
    /// <summary>
    /// One row of an information page: a label and the value read for it.
    /// </summary>
    public class NameValuePair
    {
        public NameValuePair(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }
    }
}
