// One thing under several names, for the file filters' list and editor (see Joins.cs).
// Not in the apps: NoDoubleClickListView is internal to the library, and they need none of these names.
global using BaseListView = BufferedListView;
global using DoubleClickForwarder = NoDoubleClickListView;
