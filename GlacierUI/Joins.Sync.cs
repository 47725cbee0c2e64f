// One thing under several names, for the classes of the console sync tool (see Joins.cs).
global using Arguments = GlacierAccount2;
global using JsonFetchTask = VaultLookupJob;
