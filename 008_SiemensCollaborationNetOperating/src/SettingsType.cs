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
    [XmlTypeAttribute("settingsType", Namespace = "http://schemas.microsoft.com/windows/2004/02/mit/task")]
    public class SettingsType : Model
    {
        [XmlIgnoreAttribute]
        private bool _allowStartOnDemand = true;

        /// <remarks/>
        [DefaultValueAttribute(true)]
        [XmlElementAttribute("AllowStartOnDemand")]
        public bool AllowStartOnDemand
        {
            get
            {
                return this._allowStartOnDemand;
            }
            set
            {
                this._allowStartOnDemand = value;
            }
        }

        [XmlIgnoreAttribute]
        private MultipleInstancesPolicyType _multipleInstancesPolicy = MultipleInstancesPolicyType.IgnoreNew;

        /// <remarks/>
        [DefaultValueAttribute(MultipleInstancesPolicyType.IgnoreNew)]
        [XmlElementAttribute("MultipleInstancesPolicy")]
        public MultipleInstancesPolicyType MultipleInstancesPolicy
        {
            get
            {
                return this._multipleInstancesPolicy;
            }
            set
            {
                this._multipleInstancesPolicy = value;
            }
        }

        [XmlIgnoreAttribute]
        private bool _disallowStartIfOnBatteries = true;

        /// <remarks/>
        [DefaultValueAttribute(true)]
        [XmlElementAttribute("DisallowStartIfOnBatteries")]
        public bool DisallowStartIfOnBatteries
        {
            get
            {
                return this._disallowStartIfOnBatteries;
            }
            set
            {
                this._disallowStartIfOnBatteries = value;
            }
        }

        [XmlIgnoreAttribute]
        private bool _stopIfGoingOnBatteries = true;

        /// <remarks/>
        [DefaultValueAttribute(true)]
        [XmlElementAttribute("StopIfGoingOnBatteries")]
        public bool StopIfGoingOnBatteries
        {
            get
            {
                return this._stopIfGoingOnBatteries;
            }
            set
            {
                this._stopIfGoingOnBatteries = value;
            }
        }

        [XmlIgnoreAttribute]
        private bool _allowHardTerminate = true;

        /// <remarks/>
        [DefaultValueAttribute(true)]
        [XmlElementAttribute("AllowHardTerminate")]
        public bool AllowHardTerminate
        {
            get
            {
                return this._allowHardTerminate;
            }
            set
            {
                this._allowHardTerminate = value;
            }
        }

        [XmlIgnoreAttribute]
        private bool _startWhenAvailable = false;

        /// <remarks/>
        [DefaultValueAttribute(false)]
        [XmlElementAttribute("StartWhenAvailable")]
        public bool StartWhenAvailable
        {
            get
            {
                return this._startWhenAvailable;
            }
            set
            {
                this._startWhenAvailable = value;
            }
        }

        /// <remarks/>
        [XmlElementAttribute("NetworkProfileName")]
        public string NetworkProfileName { get; set; }

        [XmlIgnoreAttribute]
        private bool _runOnlyIfNetworkAvailable = false;

        /// <remarks/>
        [DefaultValueAttribute(false)]
        [XmlElementAttribute("RunOnlyIfNetworkAvailable")]
        public bool RunOnlyIfNetworkAvailable
        {
            get
            {
                return this._runOnlyIfNetworkAvailable;
            }
            set
            {
                this._runOnlyIfNetworkAvailable = value;
            }
        }

        [XmlIgnoreAttribute]
        private bool _wakeToRun = false;

        /// <remarks/>
        [DefaultValueAttribute(false)]
        [XmlElementAttribute("WakeToRun")]
        public bool WakeToRun
        {
            get
            {
                return this._wakeToRun;
            }
            set
            {
                this._wakeToRun = value;
            }
        }

        [XmlIgnoreAttribute]
        private bool _enabled = true;

        /// <remarks/>
        [DefaultValueAttribute(true)]
        [XmlElementAttribute("Enabled")]
        public bool Enabled
        {
            get
            {
                return this._enabled;
            }
            set
            {
                this._enabled = value;
            }
        }

        [XmlIgnoreAttribute]
        private bool _hidden = false;

        /// <remarks/>
        [DefaultValueAttribute(false)]
        [XmlElementAttribute("Hidden")]
        public bool Hidden
        {
            get
            {
                return this._hidden;
            }
            set
            {
                this._hidden = value;
            }
        }

        [XmlIgnoreAttribute]
        private string _deleteExpiredTaskAfter = "PT0S";

        /// <remarks/>
        [DefaultValueAttribute("PT0S")]
        [XmlElementAttribute("DeleteExpiredTaskAfter")]
        public string DeleteExpiredTaskAfter
        {
            get
            {
                return this._deleteExpiredTaskAfter;
            }
            set
            {
                this._deleteExpiredTaskAfter = value;
            }
        }

        [XmlIgnoreAttribute]
        private string _executionTimeLimit = "PT72H";

        /// <remarks/>
        [DefaultValueAttribute("PT72H")]
        [XmlElementAttribute("ExecutionTimeLimit")]
        public string ExecutionTimeLimit
        {
            get
            {
                return this._executionTimeLimit;
            }
            set
            {
                this._executionTimeLimit = value;
            }
        }

        [XmlIgnoreAttribute]
        private sbyte _priority = 7;

        /// <remarks/>
        [DefaultValueAttribute(7)]
        [RangeAttribute(typeof(sbyte), "0", "10")]
        [XmlElementAttribute("Priority")]
        public sbyte Priority
        {
            get
            {
                return this._priority;
            }
            set
            {
                this._priority = value;
            }
        }

        [XmlIgnoreAttribute]
        private bool _runOnlyIfIdle = false;

        /// <remarks/>
        [DefaultValueAttribute(false)]
        [XmlElementAttribute("RunOnlyIfIdle")]
        public bool RunOnlyIfIdle
        {
            get
            {
                return this._runOnlyIfIdle;
            }
            set
            {
                this._runOnlyIfIdle = value;
            }
        }

        [XmlIgnoreAttribute]
        private bool _useUnifiedSchedulingEngine = false;

        /// <remarks/>
        [DefaultValueAttribute(false)]
        [XmlElementAttribute("UseUnifiedSchedulingEngine")]
        public bool UseUnifiedSchedulingEngine
        {
            get
            {
                return this._useUnifiedSchedulingEngine;
            }
            set
            {
                this._useUnifiedSchedulingEngine = value;
            }
        }

        [XmlIgnoreAttribute]
        private bool _disallowStartOnRemoteAppSession = false;

        /// <remarks/>
        [DefaultValueAttribute(false)]
        [XmlElementAttribute("DisallowStartOnRemoteAppSession")]
        public bool DisallowStartOnRemoteAppSession
        {
            get
            {
                return this._disallowStartOnRemoteAppSession;
            }
            set
            {
                this._disallowStartOnRemoteAppSession = value;
            }
        }

        /// <remarks/>
        [XmlElementAttribute("RestartOnFailure")]
        public virtual RestartType RestartOnFailure
        {
            get
            {
                return this.Get<RestartType>("RestartOnFailure");
            }
            set
            {
                this.Set<RestartType>(value, "RestartOnFailure");
            }
        }

        /// <remarks/>
        [XmlElementAttribute("IdleSettings")]
        public virtual IdleSettingsType IdleSettings
        {
            get
            {
                return this.Get<IdleSettingsType>("IdleSettings");
            }
            set
            {
                this.Set<IdleSettingsType>(value, "IdleSettings");
            }
        }

        /// <remarks/>
        [XmlElementAttribute("NetworkSettings")]
        public virtual NetworkSettingsType NetworkSettings
        {
            get
            {
                return this.Get<NetworkSettingsType>("NetworkSettings");
            }
            set
            {
                this.Set<NetworkSettingsType>(value, "NetworkSettings");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsType" /> class.
        /// </summary>
        public SettingsType() : base()
        {
        }
    }
}
