/*
 * Shared base holding one serialized state flag; IsReference keeps shared and cyclic object
 * references intact.
 */
using System.Runtime.Serialization;

namespace POCO
{
    [DataContract(IsReference = true)]
    public class StateTracker
    {
        [DataMember]
        public POCO.state state { get; set; }
    }
}
