/*
 * Data object for one dropdown entry, holding a wrapped value, name, short name and image path,
 * each exported as an Objective-C property so it can be reached by key-value coding.
 */
using Foundation;
using MacPropertyGrid;

namespace TestToolMac.CustomUI.VDDropdownListInternals
{
	public class VDDropdownListItemInfo : NSObject
	{
		ObjectWrapper _mybacking_field_wrappedValue;
		[Export ("wrappedValue")] public ObjectWrapper WrappedValue { get { return _mybacking_field_wrappedValue; } set { _mybacking_field_wrappedValue = value; } }

		string _mybacking_field_name;
		[Export ("name")] public string Name { get { return _mybacking_field_name; } set { _mybacking_field_name = value; } }

		string _mybacking_field_shortName;
		[Export ("shortName")] public string ShortName { 
			// Falls back to Name while no short name is set: a null short name with Name
			// "Rectangle" yields "Rectangle". An empty string is not null, so it is returned as
			// is.
			get { return _mybacking_field_shortName ?? Name; } 
			set { _mybacking_field_shortName = value; } 
		}

		string _mybacking_field_imagePath;
		[Export ("imagePath")] public string ImagePath { get { return _mybacking_field_imagePath; } set { _mybacking_field_imagePath = value; } }
	}
}
