using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Xml;
using System.Xml.Serialization;

namespace Siemens.Collaboration.Net.OperatingSystem.Windows.ScheduledTasks
{
    /// <remarks/>
    [GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.792.0")]
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute("dataType", Namespace = "http://schemas.microsoft.com/windows/2004/02/mit/task")]
    public class DataType : Model
    {
        /// <remarks/>
        [RequiredAttribute()]
        [XmlAnyElementAttribute()]
        public XmlElement Any { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataType" /> class.
        /// </summary>
        public DataType() : base()
        {
        }
    }
}
