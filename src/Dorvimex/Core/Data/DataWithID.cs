namespace Dorvimex.Core.Data
{
    /// <summary>
    /// A table row with a key; each entity overrides ID with the column that is its key.
    /// </summary>
    public class DataWithID<TKey> : DataBase
    {
        public DataWithID() { }

        public virtual TKey ID {
            get { return default(TKey); }
        }

        public override string ToString()
        {
            return string.Format("{0}: ID={1}", GetType().Name, ID);
        }
    }
}
