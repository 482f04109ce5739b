/*
 * Flat record of four string fields plus the inherited state flag, with no links.
 */
using POCO;

namespace eposlPOCO
{
    public class ESCL : POCO.StateTracker
    {
        public ESCL()
        {
        }

        public string CID { get; set; }
        public string P { get; set; }
        public string SN { get; set; }
        public string ES { get; set; }
    }
}
