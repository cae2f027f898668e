/*
 * Message texts for Obsolete attributes that steer callers away from calling extension classes
 * statically, using factory-made constructors directly, or using serialization-only view-model
 * constructors.
 */
namespace Siemens.Collaboration.Net
{
    public static class AttributeConstants
    {
        public const string ExtensionMethodClassObsolete = "Don't invoke extension method by their static class.";
        public const string FactoryConstructorObsolete = "Don't use the constructor directly, use the factory method instead.";
        public const string ViewModelSerializationConstructorObsolete = "Don't use the constructor its only for serialization and WPF design time purposes.";
    }
}
