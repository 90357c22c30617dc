// Stand-in for System.Windows.Interactivity (the Blend SDK behaviours), which no registry here
// serves. Written from its callers: Behavior<T> with AssociatedObject, OnAttached and OnDetaching,
// and the attached Interaction.Behaviors collection that XAML fills.
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// A Freezable, so that bindings on a behaviour's properties resolve through the element it
    /// is attached to.
    /// </summary>
    public abstract class Behavior : Animatable
    {
        protected DependencyObject AssociatedElement { get; private set; }

        public void Attach(DependencyObject element)
        {
            AssociatedElement = element;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedElement = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected T AssociatedObject
        {
            get { return (T)AssociatedElement; }
        }
    }

    /// <summary>
    /// Attaches every behaviour added to it to the element that owns it.
    /// </summary>
    public class BehaviorCollection : FreezableCollection<Behavior>
    {
        private DependencyObject owner;

        public BehaviorCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += BehaviorCollection_CollectionChanged;
        }

        internal void Attach(DependencyObject element)
        {
            owner = element;
            foreach (Behavior behavior in this)
            {
                behavior.Attach(owner);
            }
        }

        private void BehaviorCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (owner == null)
            {
                return;
            }
            if (e.OldItems != null)
            {
                foreach (Behavior behavior in e.OldItems)
                {
                    behavior.Detach();
                }
            }
            if (e.NewItems != null)
            {
                foreach (Behavior behavior in e.NewItems)
                {
                    behavior.Attach(owner);
                }
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection();
        }
    }

    public static class Interaction
    {
        // Kept private so that XAML reaches the collection through GetBehaviors, which creates it.
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject element)
        {
            var behaviors = (BehaviorCollection)element.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection();
                element.SetValue(BehaviorsProperty, behaviors);
                behaviors.Attach(element);
            }
            return behaviors;
        }
    }
}
