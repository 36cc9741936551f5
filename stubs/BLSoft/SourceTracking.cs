// Stand-in for the maker's BLSoft library (not served): SourceTracking finds the ID of a data
// source in the data_source table (src/schema.sql), inserting the source first when it is missing.
using MySql.Data.MySqlClient;

namespace BLSoft
{
    public class SourceTracking
    {
        public enum SourceType
        {
            OTHER
        }

        private readonly MySqlConnection conn;
        private readonly string tablePrefix;

        /// <summary>
        /// conn must be open. tablePrefix goes before the table name; "" means none.
        /// </summary>
        public SourceTracking(MySqlConnection conn, string tablePrefix)
        {
            this.conn = conn;
            this.tablePrefix = tablePrefix;
        }

        public int GetSourceId(string name, string displayName, SourceType type, string url)
        {
            string table = tablePrefix + "data_source";
            using (MySqlCommand cmd = new MySqlCommand("SELECT ID FROM " + table + " WHERE name=@name", conn))
            {
                cmd.Parameters.AddWithValue("@name", name);
                object id = cmd.ExecuteScalar();
                if (id != null)
                {
                    return (int)id;
                }
                cmd.CommandText = "INSERT INTO " + table + " (name, displayName, type, url) VALUES (@name, @displayName, @type, @url)";
                cmd.Parameters.AddWithValue("@displayName", displayName);
                cmd.Parameters.AddWithValue("@type", type.ToString());
                cmd.Parameters.AddWithValue("@url", url);
                cmd.ExecuteNonQuery();
                return (int)cmd.LastInsertedId;
            }
        }
    }
}
