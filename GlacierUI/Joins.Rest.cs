// One thing under several names: classes that were built twice under two names (see Joins.cs).
global using DoubleBufferedListView = BufferedListView;
global using SizeUpDown = ScalingNumericUpDown;
global using ProxyFactory = ProxyProvider;
