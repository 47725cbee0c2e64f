// One thing under several names, for compare and sync, its options and the duplicate finder (see Joins.cs).
global using DataGrid = ObjectTree;
global using GridControl = ObjectTree;
global using ColumnHeader3 = LayoutSettings;
global using GridPens = ControlPalette;
global using Codes2 = ColumnHeader2;
global using ScrollSynchronizer = IconCellPainter;
global using NodeRow = RecordTreeNode;
global using @do = CellPainterBase;
global using VaultFileStore = FileCache;
global using AppState = ActivationCheck;
