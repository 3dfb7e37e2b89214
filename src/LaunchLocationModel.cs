/*
 * A launch site: its name, country code and pads.
 */
using System.Collections.Generic;

namespace MongoDBCRUD
{
    public class LaunchLocationModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string CountryCode { get; set; }
        public IList<LocationPadsModel> Pads { get; set; }
    }
}
