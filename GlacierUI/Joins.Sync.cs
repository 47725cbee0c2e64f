// One thing under several names, for the classes of the console sync tool (see Joins.cs).
