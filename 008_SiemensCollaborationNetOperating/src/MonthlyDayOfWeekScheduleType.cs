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
    [XmlTypeAttribute("monthlyDayOfWeekScheduleType", Namespace = "http://schemas.microsoft.com/windows/2004/02/mit/task")]
    public class MonthlyDayOfWeekScheduleType: Model
    {
        [XmlIgnoreAttribute]
        private Collection<string> _weeks;

        /// <remarks/>
        [XmlArrayAttribute("Weeks")]
        [XmlArrayItemAttribute("Week", Namespace = "http://schemas.microsoft.com/windows/2004/02/mit/task")]
        [RegularExpressionAttribute("[1-4]|Last")]
        public Collection<string> Weeks
        {
            get
            {
                return this._weeks;
            }
            set
            {
                this._weeks = value;                
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Weeks property is specified.
        /// </summary>
        [XmlIgnoreAttribute]
        public bool WeeksSpecified
        {
            get
            {
                return this.Weeks.Count != 0;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MonthlyDayOfWeekScheduleType" /> class.
        /// </summary>
        public MonthlyDayOfWeekScheduleType() : base()
        {
            this.Weeks = new Collection<string>();
        }

        /// <remarks/>
        [XmlElementAttribute("DaysOfWeek")]
        [RequiredAttribute()]
        public virtual DaysOfWeekType DaysOfWeek
        {
            get
            {
                return this.Get<DaysOfWeekType>("DaysOfWeek");
            }
            set
            {
                this.Set<DaysOfWeekType>(value, "DaysOfWeek");
            }
        }

        /// <remarks/>
        [XmlElementAttribute("Months")]
        public virtual MonthsType Months
        {
            get
            {
                return this.Get<MonthsType>("Months");
            }
            set
            {
                this.Set<MonthsType>(value, "Months");
            }
        }
    }
}
