// One thing under several names: classes that were built twice under two names, and the names the
// classes of the first commit that no job runs yet call built classes by (see Joins.cs).
global using DoubleBufferedListView = BufferedListView;
global using SizeUpDown = ScalingNumericUpDown;
global using ProxyFactory = ProxyProvider;
global using CryptoDispatcher = CipherSelector;
