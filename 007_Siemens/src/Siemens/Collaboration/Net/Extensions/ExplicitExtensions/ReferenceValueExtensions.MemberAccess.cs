/*
 * Builds live properties over reflected members and provides null checks that throw formatted
 * errors. GetProperty and GetField look up a PropertyInfo or FieldInfo by name and wrap reflective
 * get and set calls with Api.Create.Property, so each access reads or writes the source object
 * directly. The typed GetMemberInfo throws through NotNull when the member is missing or of
 * another kind. Both NotNull overloads, for nullable structs and for classes, share DoNotNull.
 */
using System;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using Siemens.Collaboration.Net.CoreExtensions;
using Siemens.Collaboration.Net.Extensions.Core;
using Siemens.Collaboration.Net.CoreExtensions.Conversion;

namespace Siemens.Collaboration.Net.Extensions.ExplicitExtensions
{
    public static partial class ReferenceValueExtensions
    {
        [Obsolete("Implement IExtendableObjectProvider on source and use source.ExtensionProperty<TValue>() instead.")]
        public static IProperty<TValue> ExtensionProperty<TSource, TValue>(this TSource dynamicObject, IExtendableObject cache, Func<TSource, IProperty<TValue>> propertyExpression, Func<TValue> getDefault = null, Action<string, TValue> onValueChanged = null, [CallerMemberName] string propertyName = null)
        {
            // Factory handed to cache.Get together with the property name; it seeds the Property
            // from getDefault, or from default(TValue) when none is given.
            IProperty<TValue> CreateProperty()
            {
                IProperty<TValue> newProperty = new Property<TValue>(getDefault == null ? default : getDefault(), propertyName);
                if (onValueChanged != null)
                {
                    // Forwards each change as the property name plus the new value.
                    newProperty.ValueChanged += (s, args) =>
                    onValueChanged(propertyName, args.Argument);
                }

                return newProperty;
            }
            ;
            return cache.Get(CreateProperty, propertyName);
        }

        public static IProperty<TValue> GetProperty<TValue>(this object source, string propertyName, BindingFlags? bindingFlags = null)
        {
            var property = source.GetMemberInfo<PropertyInfo>(propertyName, bindingFlags);
            // The reflective read runs on every Get, and the cast throws if the stored value is
            // not a TValue.
            return Api.Create.Property<TValue>(propertyName, () => (TValue) property.GetValue(source),
                v => property.SetValue(source, v));
        }

        public static IProperty<TValue> GetField<TValue>(this object source, string fieldName)
        {
            // Fields are searched across static and non-public members too, unlike the default for
            // properties.
            var fieldInfo = source.GetMemberInfo<FieldInfo>(fieldName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return Api.Create.Property<TValue>(fieldName, () => (TValue)fieldInfo.GetValue(source), v => fieldInfo.SetValue(source, v));
        }

        static MemberInfo GetMemberInfo(this object value, string memberName,
            BindingFlags? bindingFlags = null)
        {
            // Default used when no flags are given: public and non-public instance members,
            // excluding static ones.
            const BindingFlags defaultBinding =
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            var type = value.GetType();
            // Members of the runtime type come first, then those from type.BaseTypes(), and the
            // first match wins.
            return new[] {type}.Concat(type.BaseTypes()).SelectMany(t => t.GetMember(memberName,
                bindingFlags ?? defaultBinding)).First(f => f != null,
                "No member with name '{0}' could not be found on type '{1}'.", memberName, type);
        }

        static TMember GetMemberInfo<TMember>(this object value, string memberName,
            BindingFlags? bindingFlags = null) where TMember : MemberInfo
        {
            // The as-cast gives null when the first match is another kind of member with that
            // name, such as a method, so NotNull reports it as not found.
            return
                (value.GetMemberInfo(memberName, bindingFlags) as TMember).NotNull(
                    "The '{0}' '{1}' could not be found on type '{2}'.", typeof(TMember).Name, memberName, value.GetType());
        }

        public static T NotNull<T>(this T? instance, string additionalErrorMessage = null, params object[] messageParameters) where T : struct
        {
            // Reaching Value is safe because DoNotNull has already thrown for an empty nullable.
            return instance.DoNotNull(additionalErrorMessage, messageParameters).Value;
        }

        public static T NotNull<T>(this T instance, string additionalErrorMessage = null, params object[] messageParameters) where T : class
        {
            return instance.DoNotNull(additionalErrorMessage, messageParameters);
        }

        static T DoNotNull<T>(this T instance, string additionalErrorMessage = null, params object[] messageParameters)
        {
            // Handles both overloads, because an empty Nullable<T> boxes to null here.
            if (object.Equals(instance, null))
            {
                var details = string.Empty;
                if (additionalErrorMessage != null)
                {
                    // A leading space separates the details from the main sentence, and the
                    // parameters are converted to strings before formatting.
                    details = string.Format(" " + additionalErrorMessage,
                        messageParameters.ToStringArray().OfType<object>().ToArray());
                }

                // For example, a missing PropertyInfo named "Foo" yields "The instance of type
                // 'PropertyInfo' is null. The 'PropertyInfo' 'Foo' could not be found on type
                // '…'".
                throw Api.Create.Exception("The instance of type '{0}' is null." + details, typeof(T));
            }

            return instance;
        }
    }
}
