using System;
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Siemens.Collaboration.Net.OperatingSystem.Windows.ScheduledTasks
{
    /// <remarks/>
    [GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.792.0")]
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute("weeksType", Namespace = "http://schemas.microsoft.com/windows/2004/02/mit/task")]
    public class WeeksType : Model
    {
        [XmlIgnoreAttribute]
        private Collection<string> _week;

        /// <remarks/>
        [XmlElementAttribute("Week")]
        [RegularExpressionAttribute("[1-4]|Last")]
        public Collection<string> Week
        {
            get
            {
                return this._week;
            }
            set
            {
                this._week = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Week property is specified.
        /// </summary>
        [XmlIgnoreAttribute]
        public bool WeekSpecified
        {
            get
            {
                return this.Week.Count != 0;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WeeksType" /> class.
        /// </summary>
        public WeeksType() : base()
        {
            this._week = new Collection<string>();
        }
    }
}
