/*
 * Defines event argument classes that each carry one or two WorkView items to event handlers, or
 * four values for a mobile component property change. Every class takes its values through its
 * constructor and stores them in properties whose setters are private, and nothing in these
 * classes changes them afterwards, so a handler sees exactly what the raiser passed. No
 * constructor checks its arguments, so null references pass through unchanged. Argument order
 * matters most where two parameters share a type.
 */
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.WorkView.Components;
using Meldanix.WorkView;
using System;

namespace Meldanix.Configuration.Repository.Events.WorkView
{
    public class WVActionEventArgs : EventArgs
    {
        /// <summary>
        /// The parameter is named cls because class is a C# keyword; it is stored in Class, as in
        /// the other classes here that take a WVClass.
        /// </summary>
        public WVActionEventArgs(WVClass cls, WVAction action)
        {
            Class = cls;
            Action = action;
        }

        public WVClass Class { get; private set; }
        public WVAction Action { get; private set; }
    }
    public class WVAttributeEventArgs : EventArgs
    {
        public WVAttributeEventArgs(WVClass cls, WVAttribute attribute)
        {
            Class = cls;
            Attribute = attribute;
        }

        public WVClass Class { get; private set; }
        public WVAttribute Attribute { get; private set; }
    }
    public class WVClassEventArgs : EventArgs
    {
        public WVClassEventArgs(WVApplication application, WVClass cls)
        {
            Application = application;
            Class = cls;
        }

        public WVApplication Application { get; private set; }
        public WVClass Class { get; private set; }
    }
    public class WVComponentChildrenEventArgs : EventArgs
    {
        /// <summary>
        /// Both parameters are WVComponentBase, so the compiler cannot catch swapped arguments; the
        /// first always becomes Component and the second ChildComponent.
        /// </summary>
        public WVComponentChildrenEventArgs(WVComponentBase component, WVComponentBase childComponent)
        {
            Component = component;
            ChildComponent = childComponent;
        }

        public WVComponentBase Component { get; private set; }
        public WVComponentBase ChildComponent { get; private set; }
    }
    public class WVDocFolderEventArgs : EventArgs
    {
        public WVDocFolderEventArgs(WVClass cls, WVDocFolder folder)
        {
            Class = cls;
            Folder = folder;
        }

        public WVClass Class { get; private set; }
        public WVDocFolder Folder { get; private set; }
    }

    public class WVMobileAppEventArgs : EventArgs
    {
        public WVMobileAppEventArgs(WVApplication application, WVMobileApp mobileApp)
        {
            Application = application;
            MobileApp = mobileApp;
        }

        public WVApplication Application { get; private set; }
        public WVMobileApp MobileApp { get; private set; }
    }
    public class WVMobileComponentChildrenEventArgs : EventArgs
    {
        /// <summary>
        /// Same shape as WVComponentChildrenEventArgs but over WVMobileComponent; swapping the two
        /// arguments compiles and silently reverses which one is Component and which is
        /// ChildComponent.
        /// </summary>
        public WVMobileComponentChildrenEventArgs(WVMobileComponent component, WVMobileComponent childComponent)
        {
            Component = component;
            ChildComponent = childComponent;
        }

        public WVMobileComponent Component { get; private set; }
        public WVMobileComponent ChildComponent { get; private set; }
    }
    public class WVMobileComponentEventArgs : EventArgs
    {
        public WVMobileComponentEventArgs(WVMobileComponent component)
        {
            Component = component;
        }

        public WVMobileComponent Component { get; private set; }
    }
    public class WVMobileComponentFabEventArgs : EventArgs
    {
        public WVMobileComponentFabEventArgs(WVMobileComponent component, WVMobileFloatingActionButton fab)
        {
            Component = component;
            FloatingActionButton = fab;
        }

        public WVMobileComponent Component { get; private set; }
        public WVMobileFloatingActionButton FloatingActionButton { get; private set; }
    }
    public class WVMobileComponentPropertyChangedEventArgs : EventArgs
    {
        /// <summary>
        /// PropertyType tells a handler which property changed, while OldValue and NewValue are
        /// untyped, so the handler must cast them to the type that property uses, and either may be
        /// null since nothing is checked.
        /// </summary>
        public WVMobileComponentPropertyChangedEventArgs(WVMobileComponent component, MobileComponentProperty propertyType, object oldValue, object newValue)
        {
            // The component parameter is exposed as MobileComponent, unlike the sibling classes
            // that name it Component.
            MobileComponent = component;
            PropertyType = propertyType;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public WVMobileComponent MobileComponent { get; private set; }
        public MobileComponentProperty PropertyType { get; private set; }
        public object NewValue { get; private set; }
        public object OldValue { get; private set; }
    }
    public class WVMobilePageEventArgs : EventArgs
    {
        /// <summary>
        /// The parent app comes first in the constructor even though Page is declared first among
        /// the properties.
        /// </summary>
        public WVMobilePageEventArgs(WVMobileApp parentApp, WVMobileAppPage page)
        {
            ParentApp = parentApp;
            Page = page;
        }
        public WVMobileAppPage Page { get; private set; }
        public WVMobileApp ParentApp { get; private set; }
    }
    public class WVOperationEventArgs : EventArgs
    {
        /// <summary>
        /// Both parameters are WVOperation; the first becomes Operation and the second
        /// ChildOperation, and a swap compiles without warning.
        /// </summary>
        public WVOperationEventArgs(WVOperation operation, WVOperation childOperation)
        {
            Operation = operation;
            ChildOperation = childOperation;
        }

        public WVOperation Operation { get; private set; }
        public WVOperation ChildOperation { get; private set; }
    }
    public class WVStyleEventArgs : EventArgs
    {
        /// <summary>
        /// Carries only a style, typed as the base WVStyleBase, so a handler that needs a more
        /// specific style type must test or cast it.
        /// </summary>
        public WVStyleEventArgs(WVStyleBase style)
        {
            Style = style;
        }

        public WVStyleBase Style { get; private set; }
    }
    public class WVViewEventArgs : EventArgs
    {
        /// <summary>
        /// Like the other WVClass-based classes, Class comes first and the second item is exposed
        /// under its own name, here View.
        /// </summary>
        public WVViewEventArgs(WVClass cls, WVViewComponent view)
        {
            Class = cls;
            View = view;
        }

        public WVClass Class { get; private set; }
        public WVViewComponent View { get; private set; }
    }
}
