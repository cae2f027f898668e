/*
 * Lets a factory-built object receive one parameter after its parameterless construction.
 */
namespace Siemens.Collaboration.Net.Factory.Mapping
{
    public interface IInitialize<in TParameter>
    {
        void Initialize(TParameter parameter);
    }
}
