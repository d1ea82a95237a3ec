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
		string[] parts = format.Split(';');
	    int value = (int)arg;
	    int select = (value == 1) ? 0 : 1;
	    return value.ToString() + " " + parts[select];
	}

}
