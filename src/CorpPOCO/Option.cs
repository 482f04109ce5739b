/*
 * Name/value pair entity on StateTracker, with no relationships or logic.
 */
using POCO;

namespace CorpPOCO
{
    public class Option : StateTracker
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
