using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Siemens.Collaboration.Net.OperatingSystem.Windows.ScheduledTasks
{
    /// <remarks>A member set (to any object, written as an empty element) names a month of the schedule.</remarks>
    [GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.792.0")]
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute("monthsType", Namespace = "http://schemas.microsoft.com/windows/2004/02/mit/task")]
    public class MonthsType : Model
    {
        /// <remarks/>
        [XmlElementAttribute("January")]
        public object January { get; set; }

        /// <remarks/>
        [XmlElementAttribute("February")]
        public object February { get; set; }

        /// <remarks/>
        [XmlElementAttribute("March")]
        public object March { get; set; }

        /// <remarks/>
        [XmlElementAttribute("April")]
        public object April { get; set; }

        /// <remarks/>
        [XmlElementAttribute("May")]
        public object May { get; set; }

        /// <remarks/>
        [XmlElementAttribute("June")]
        public object June { get; set; }

        /// <remarks/>
        [XmlElementAttribute("July")]
        public object July { get; set; }

        /// <remarks/>
        [XmlElementAttribute("August")]
        public object August { get; set; }

        /// <remarks/>
        [XmlElementAttribute("September")]
        public object September { get; set; }

        /// <remarks/>
        [XmlElementAttribute("October")]
        public object October { get; set; }

        /// <remarks/>
        [XmlElementAttribute("November")]
        public object November { get; set; }

        /// <remarks/>
        [XmlElementAttribute("December")]
        public object December { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MonthsType" /> class.
        /// </summary>
        public MonthsType() : base()
        {
        }
    }
}
