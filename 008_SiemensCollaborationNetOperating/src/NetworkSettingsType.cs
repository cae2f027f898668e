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
    [XmlTypeAttribute("networkSettingsType", Namespace = "http://schemas.microsoft.com/windows/2004/02/mit/task")]
    public class NetworkSettingsType : Model
    {
        /// <remarks/>
        [MinLengthAttribute(1)]
        [XmlElementAttribute("Name")]
        public string Name { get; set; }

        /// <remarks/>
        [RegularExpressionAttribute("\\{([0-9a-fA-F]){8}(\\-[0-9a-fA-F]{4}){3}\\-[0-9a-fA-F]{12}\\}")]
        [XmlElementAttribute("Id")]
        public string Id { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkSettingsType" /> class.
        /// </summary>
        public NetworkSettingsType() : base()
        {
        }
    }
}
