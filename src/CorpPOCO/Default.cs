/*
 * Name/value pair of strings, with the inherited state flag and no links.
 */
using POCO;

namespace CorpPOCO
{
    public class Default : POCO.StateTracker
    {		
        #region Primitive Properties
    
        public string Name { get; set; }
        public string Value { get; set; }

        #endregion
    }
}
