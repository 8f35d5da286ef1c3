/*
 * Declares small UI contracts used by editor forms. A cancellation service records original
 * property values so they can later be restored or committed, optionally inside nested scopes from
 * BeginScope. Item providers yield items, a property editor runner collects services before Run,
 * and a tween form returns tween parameters after Show.
 */
namespace PhotoTestTool2.CustomUI {
    using PhotoTestTool2.PhotoshopInterop.DataStructs;
    using SystemDialogs;
    using System;

    public interface ICancellationService {
        void StoreOriginalValue(object item, string propertyName, object oldValue);
        void StoreOriginalValue(object item, System.ComponentModel.PropertyDescriptor property, object oldValue);
        void RestoreOriginalValues();
        System.Collections.Generic.IEnumerable<object> EnumerateChangedItems();
        bool HasChanges { get; }
        ICancellationService BeginScope();
        void Commit();
    }

    /// <summary>
    /// The covariant out T lets a provider of a derived type stand in where a provider of a base
    /// type is expected; Supported adds a flag beside GetItems.
    /// </summary>
    public interface IItemsProviderEx<out T> : IItemsProvider<T> {
        bool Supported { get; }
    }

    public interface IItemsProvider<out T> {
        System.Collections.Generic.IEnumerable<T> GetItems();
    }

    public interface IPropertyEditorRunner {
        /// <summary>
        /// AddService returns an IPropertyEditorRunner, so calls can be chained before Run.
        /// </summary>
        IPropertyEditorRunner AddService(Type serviceType, object service);
        object Run();
    }

    public interface ITweenForm {
        PhotoshopInterop.DataStructs.TweenParams GetTweenParams();
        UserResponse Show();
        string Title { get; set; }
    }
}
