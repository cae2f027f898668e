/*
 * Passes each ICoreBinding operation on to every binding in the sequence, in enumeration order.
 * IsActive is true only when all members are active, and so is true for an empty sequence.
 * Activated handlers attach to every member, so a handler runs once for each member that
 * activates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Collaboration.Net
{
    /// <summary>
    /// A sequence of bindings which all share the same lifetime.
    /// Binding / unbinding may not be complete at the return since one single bind / unbind operation may cause a series of other bindings / unbindings.
    /// </summary>
    public class CoreBindingSequence<TSequence> : ICoreBinding where TSequence : IEnumerable<ICoreBinding>
    {
        public CoreBindingSequence(TSequence bindings)
        {
            Bindings = bindings;
        }

        public TSequence Bindings { get; }

        public virtual void Dispose()
        {
            foreach (var binding in Bindings)
            {
                binding.Dispose();
            }
        }

        public IDisposable Suppress(bool triggerActivatedOnDispose)
        {
            // ToArray suppresses every member right away; a lazy Select would not suppress
            // anything until the restore enumerated it.
            var restores = Bindings.Select(x => x.Suppress(triggerActivatedOnDispose)).ToArray();
            return new Disposable(() =>
            {
                foreach (var restore in restores)
                {
                    restore.Dispose();
                }
            });
        }

        public bool IsActive => Bindings.All(x => x.IsActive);

        public event Action Activated
        {
            add
            {
                foreach (var binding in Bindings)
                {
                    binding.Activated += value;
                }
            }
            remove
            {
                foreach (var binding in Bindings)
                {
                    binding.Activated -= value;
                }
            }
        }

        public void Bind(bool throwOnBound, bool triggerEvent)
        {
            foreach (var binding in Bindings)
            {
                // If a member throws, for example because it is already bound and throwOnBound is
                // true, the members after it stay unbound; Unbind behaves the same way.
                binding.Bind(throwOnBound, triggerEvent);
            }
        }

        public void Unbind(bool throwOnUnbound = true)
        {
            foreach (var binding in Bindings)
            {
                binding.Unbind(throwOnUnbound);
            }
        }
    }
}
