using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Siemens.Collaboration.Net.OperatingSystem.Windows.ScheduledTasks
{
    /// <remarks/>
    [GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.792.0")]
    [SerializableAttribute()]
    [XmlTypeAttribute("multipleInstancesPolicyType", Namespace = "http://schemas.microsoft.com/windows/2004/02/mit/task")]
    public enum MultipleInstancesPolicyType
    {
        /// <remarks/>
        Parallel,

        /// <remarks/>
        Queue,

        /// <remarks/>
        IgnoreNew,

        /// <remarks/>
        StopExisting,
    }
}
