// Stand-in for ExitGames.Client.Photon.Hashtable (Photon's property table): a dictionary whose
// indexer gives null for a missing key.
using System.Collections.Generic;
using System.Text;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get
            {
                object value;
                return TryGetValue(key, out value) ? value : null;
            }
            set { base[key] = value; }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("{");
            foreach (KeyValuePair<object, object> pair in this)
            {
                if (sb.Length > 1)
                    sb.Append(", ");
                sb.Append(pair.Key).Append('=').Append(pair.Value);
            }
            return sb.Append('}').ToString();
        }
    }
}
