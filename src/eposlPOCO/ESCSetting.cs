/*
 * Name/value pair stored as strings, with the inherited state flag only.
 */
using POCO;

namespace eposlPOCO
{
    public class ESCSetting : POCO.StateTracker
    {
        public ESCSetting()
        {
        }

        public string Name { get; set; }
        public string Value { get; set; }
    }
}
