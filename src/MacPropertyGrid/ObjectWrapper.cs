/*
 * Wraps any .NET object in an NSObject so that it can sit in Cocoa arrays and bindings; the
 * generic subclass returns the object as its own type.
 */
using Foundation;

namespace MacPropertyGrid;

public class ObjectWrapper<TObjectType> :
   ObjectWrapper where TObjectType : class
{
	public ObjectWrapper (TObjectType obj) : base (obj)
	{
	}

	public TObjectType WrappedObject
		=> (TObjectType) base.WrappedObject;
}

[Register ("ObjectWrapper")]
public class ObjectWrapper (object obj) : NSObject
{
	public static ObjectWrapper<T> Create<T> (T obj) where T : class => new (obj);

	public object WrappedObject { get; } = obj;
}
