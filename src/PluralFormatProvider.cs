using System;

public class PluralFormatProvider : IFormatProvider, ICustomFormatter
{
	public PluralFormatProvider() {}
	
	public object GetFormat(Type formatType) 
	{ 
		return this; 
	}
	
	public string Format(string format, object arg, IFormatProvider formatProvider) 
	{
		// Without a plural format or an int, the argument is formatted as usual.
		if (format == null || !(arg is int))
			return (arg is IFormattable) ? ((IFormattable)arg).ToString(format, null) : Convert.ToString(arg);
		// With format "item;items", 1 gives "1 item" and 3 gives "3 items"; a single part serves
		// both.
		string[] parts = format.Split(';');
	    int value = (int)arg;
	    // Only exactly 1 is singular; 0 and negatives take the plural.
	    int select = (value == 1) ? 0 : 1;
	    return value.ToString() + " " + parts[Math.Min(select, parts.Length - 1)];
	}

}
