/*
 * Declares a collection change event and its handler delegate, which receives the sender and an
 * event argument type from the Specialized namespace.
 */
namespace PlatformSupport.Collections.ObjectModel
{
    public delegate void NotifyCollectionChangedEventHandler(object sender, PlatformSupport.Collections.Specialized.NotifyCollectionChangedEventArgs e);

    public interface INotifyCollectionChanged
    {
        event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
