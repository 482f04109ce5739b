/*
 * Flat record of a string itemid and an integer ident, plus the inherited state flag.
 */
using POCO;

namespace CorpPOCO
{
    public class velvenexx : POCO.StateTracker
    {		
        #region Primitive Properties
    
        public string itemid { get; set; }
        public int ident { get; set; }

        #endregion
    }
}
