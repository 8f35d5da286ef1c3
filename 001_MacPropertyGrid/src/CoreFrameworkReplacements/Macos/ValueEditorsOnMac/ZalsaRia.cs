using Foundation;

namespace MacPropertyGrid;

public class ZalsaRia<TObjectType> :
   ZalsaRia where TObjectType : class
{
	public ZalsaRia (TObjectType obj) : base (obj)
	{
	}

	public TObjectType WrappedObject
		=> (TObjectType) base.WrappedObject;
}

[Register ("ZalsaRia")]
public class ZalsaRia (object obj) : NSObject
{
	public static ZalsaRia<T> Create<T> (T obj) where T : class => new (obj);

	public object WrappedObject { get; } = obj;
}
