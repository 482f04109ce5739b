/*
 * Flat message record holding SN, a numeric MessageID and text; DateReceived is always set while
 * DateCleared is nullable, and nothing is linked.
 */
using System;
using POCO;

namespace eposlPOCO
{
    public class ESCMessage : POCO.StateTracker
    {
        public ESCMessage()
        {
        }

        public string SN { get; set; }
        public int MessageID { get; set; }
        public string MessageText { get; set; }
        public System.DateTime DateReceived { get; set; }
        public Nullable<System.DateTime> DateCleared { get; set; }
    }
}
