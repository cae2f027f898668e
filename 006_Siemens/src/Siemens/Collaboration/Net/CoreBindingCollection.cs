/*
 * A CoreBindingSequence over a mutable list that drops null bindings both at construction and in
 * Add; the + operator appends in place and returns the same collection.
 */
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Collaboration.Net
{
    public class CoreBindingCollection : CoreBindingSequence<IList<ICoreBinding>>
    {
        public CoreBindingCollection(params ICoreBinding[] bindings) : base(bindings.Where(x => x != null).ToList()) { }

        public void Add(ICoreBinding binding)
        {
            if (binding != null)
            {
                Bindings.Add(binding);
            }
        }

        public static CoreBindingCollection operator +(CoreBindingCollection container, ICoreBinding binding)
        {
            container.Add(binding);
            return container;
        }
    }
}
