using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Siemens.Collaboration.Net.OperatingSystem.Windows.ScheduledTasks
{
    /// <remarks>A member set (to any object, written as an empty element) names a day of the schedule.</remarks>
    [GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.792.0")]
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute("daysOfWeekType", Namespace = "http://schemas.microsoft.com/windows/2004/02/mit/task")]
    public class DaysOfWeekType : Model
    {
        /// <remarks/>
        [XmlElementAttribute("Monday")]
        public object Monday { get; set; }

        /// <remarks/>
        [XmlElementAttribute("Tuesday")]
        public object Tuesday { get; set; }

        /// <remarks/>
        [XmlElementAttribute("Wednesday")]
        public object Wednesday { get; set; }

        /// <remarks/>
        [XmlElementAttribute("Thursday")]
        public object Thursday { get; set; }

        /// <remarks/>
        [XmlElementAttribute("Friday")]
        public object Friday { get; set; }

        /// <remarks/>
        [XmlElementAttribute("Saturday")]
        public object Saturday { get; set; }

        /// <remarks/>
        [XmlElementAttribute("Sunday")]
        public object Sunday { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DaysOfWeekType" /> class.
        /// </summary>
        public DaysOfWeekType() : base()
        {
        }
    }
}
