using System.Dynamic;
using System.Linq;
using System.Reflection;

namespace Siemens.Collaboration.Net.Extensions.Core
{
    /// <summary>
    /// A dynamic view of an instance whose members, private ones included (as the binding flags
    /// allow), are read, written and called by name. Members declared on base classes are found
    /// too, the nearest declaration first; a name not found fails as an unknown dynamic member.
    /// </summary>
    public class PrivateReflectionDynamicObject : DynamicObject
    {
        private readonly BindingFlags m_bindingFlags;
        private readonly object m_instance;

        public PrivateReflectionDynamicObject(BindingFlags bindingFlags, object instance)
        {
            m_bindingFlags = bindingFlags;
            m_instance = instance;
        }

        private MemberInfo[] Members(string name) => new[] { m_instance.GetType() }.Concat(m_instance.GetType().BaseTypes())
            .SelectMany(t => t.GetMember(name, m_bindingFlags)).ToArray();

        private MemberInfo FieldOrProperty(string name) => Members(name).FirstOrDefault(m => m is FieldInfo || m is PropertyInfo);

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            var member = FieldOrProperty(binder.Name);
            result = member?.GetValue(m_instance);
            return member != null;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            var member = FieldOrProperty(binder.Name);
            if (member is FieldInfo field) field.SetValue(m_instance, value);
            else (member as PropertyInfo)?.SetValue(m_instance, value);
            return member != null;
        }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            var method = Members(binder.Name).OfType<MethodInfo>().FirstOrDefault(m => m.GetParameters().Length == args.Length);
            result = method?.Invoke(m_instance, args);
            return method != null;
        }
    }
}
