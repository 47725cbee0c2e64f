/// <summary>
/// Checks that a name is 1 to 255 characters of ASCII letters, digits, '-', '_' or '.', returning 0
/// if valid, 1 for any other character, or 2 for a bad length or null; DescribeCode turns codes 1
/// and 2 into StringTable2 text.
/// </summary>
public class NameValidator
{
	static bool IsDigit ( char value )
	{
		return value >= '0' && ! ( value > '9' ) ;
	}
	static bool IsLetter ( char value )
	{
		if ( value >= 'a' ) {
			return ! ( value > 'z' ) ;
		}
		return value >= 'A' && value <= 'Z' ;
	}
	public static int ValidateUnreservedName ( string path )
	{
		if ( string . IsNullOrEmpty ( path ) || path . Length < 1 || path . Length > 255 ) {
			return 2 ;
		}
		char[] characters = path . ToCharArray ( ) ;
		for ( int index = 0 ; index < characters . Length ; index ++ ) {
			char character = characters [ index ] ;
			if ( IsLetter ( character ) || IsDigit ( character ) || '-' == character || '_' == character || '.' == character ) {
				continue ;
			}
			// The first other character ends the scan, so "a b" yields 1.
			return 1 ;
		}
		return 0 ;
	}
	public static string DescribeCode ( int transferType )
	{
		int num = 1 ;
		if ( num == transferType ) {
			return StringTable2 . GetString ( 3236 ) ;
		}
		if ( transferType == 2 ) {
			return StringTable2 . GetString ( 3338 ) ;
		}
		// Code 0 and unknown codes give null.
		return null ;
	}
}
