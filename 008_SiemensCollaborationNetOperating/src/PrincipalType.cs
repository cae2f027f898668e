using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Siemens.Collaboration.Net.OperatingSystem.Windows.ScheduledTasks
{
    /// <remarks/>
    [GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.792.0")]
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute("principalType", Namespace = "http://schemas.microsoft.com/windows/2004/02/mit/task")]
    public class PrincipalType : Model
    {
        /// <remarks/>
        [XmlElementAttribute("UserId")]
        public string UserId { get; set; }

        /// <remarks/>
        [XmlElementAttribute("LogonType")]
        public string LogonType { get; set; }

        /// <remarks/>
        [XmlElementAttribute("GroupId")]
        public string GroupId { get; set; }

        /// <remarks/>
        [XmlElementAttribute("DisplayName")]
        public string DisplayName { get; set; }

        /// <remarks/>
        [XmlElementAttribute("RunLevel")]
        public string RunLevel { get; set; }

        /// <remarks/>
        [XmlAttributeAttribute("id")]
        public string Id { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrincipalType" /> class.
        /// </summary>
        public PrincipalType() : base()
        {
        }
    }
}
