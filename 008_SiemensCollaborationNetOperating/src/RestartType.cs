using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Siemens.Collaboration.Net.OperatingSystem.Windows.ScheduledTasks
{
    /// <remarks/>
    [GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.792.0")]
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute("restartType", Namespace = "http://schemas.microsoft.com/windows/2004/02/mit/task")]
    public class RestartType : Model
    {
        /// <remarks/>
        [RangeAttribute(typeof(TimeSpan), "PT1M", "P31D")]
        [RequiredAttribute()]
        [XmlElementAttribute("Interval")]
        public string Interval { get; set; }

        /// <remarks/>
        [RequiredAttribute()]
        [XmlElementAttribute("Count")]
        public byte Count { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RestartType" /> class.
        /// </summary>
        public RestartType() : base()
        {
        }
    }
}
