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
    [XmlTypeAttribute("idleSettingsType", Namespace = "http://schemas.microsoft.com/windows/2004/02/mit/task")]
    public class IdleSettingsType : Model
    {
        [XmlIgnoreAttribute]
        private string _duration = "PT10M";

        /// <remarks/>
        [DefaultValueAttribute("PT10M")]
        [XmlElementAttribute("Duration")]
        public string Duration
        {
            get
            {
                return this._duration;
            }
            set
            {
                this._duration = value;
            }
        }

        [XmlIgnoreAttribute]
        private string _waitTimeout = "PT1H";

        /// <remarks/>
        [DefaultValueAttribute("PT1H")]
        [XmlElementAttribute("WaitTimeout")]
        public string WaitTimeout
        {
            get
            {
                return this._waitTimeout;
            }
            set
            {
                this._waitTimeout = value;
            }
        }

        [XmlIgnoreAttribute]
        private bool _stopOnIdleEnd = true;

        /// <remarks/>
        [DefaultValueAttribute(true)]
        [XmlElementAttribute("StopOnIdleEnd")]
        public bool StopOnIdleEnd
        {
            get
            {
                return this._stopOnIdleEnd;
            }
            set
            {
                this._stopOnIdleEnd = value;
            }
        }

        [XmlIgnoreAttribute]
        private bool _restartOnIdle = false;

        /// <remarks/>
        [DefaultValueAttribute(false)]
        [XmlElementAttribute("RestartOnIdle")]
        public bool RestartOnIdle
        {
            get
            {
                return this._restartOnIdle;
            }
            set
            {
                this._restartOnIdle = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IdleSettingsType" /> class.
        /// </summary>
        public IdleSettingsType() : base()
        {
        }
    }
}
