/*
 * Maps the integers 0 to 8 to strings, where 0 holds the constructor key and 5 holds a hash of the
 * creation time. FindKey performs a reverse linear search and returns 5 when nothing matches.
 */
using System;
using System.Collections.Generic;

public class StringTable
{
	private Dictionary<int, string> storage = new Dictionary<int, string>();

	public StringTable( string key )
	{
		storage.Add( 0, key );

        // Const
		storage.Add( 1, "Const" );

        // Delete
        storage.Add( 2, "Delete" );

        // Function
        storage.Add( 3, "Function" );

        // Http
        storage.Add( 4, "Http" );

        // This entry depends on the clock, so it differs between instances created at different
        // times.
        storage.Add( 5, HashHelper.ComputeMd5Hex( DateTime.Now.ToString() ) );

        // Write
        storage.Add( 6, "Write" );

        // Entries 7 and 8 are both empty, so FindKey("") returns whichever of them it reaches
        // first.
        storage.Add( 7, "" );

        storage.Add( 8, "" );
	}

    public string Lookup(int id)
	{
		// An id outside 0 to 8 throws KeyNotFoundException.
		return storage[id];
	}

	public int FindKey( string name )
	{
	    foreach (int key in storage.Keys)
	    {
	        if (name == storage[key])
	        {
	            return key;
	        }
	    }

	    return 5;
	}
}
