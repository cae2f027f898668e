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
    [XmlTypeAttribute("principalsType", Namespace = "http://schemas.microsoft.com/windows/2004/02/mit/task")]
    public class PrincipalsType : Model
    {
        /// <remarks/>
        [RequiredAttribute()]
        [XmlElementAttribute("Principal")]
        public virtual PrincipalType Principal
        {
            get
            {
                return this.Get<PrincipalType>("Principal");
            }
            set
            {
                this.Set<PrincipalType>(value, "Principal");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrincipalsType" /> class.
        /// </summary>
        public PrincipalsType() : base()
        {
        }
    }
}
