/*
 * Upload task that can wait for a scheduled start time before running the shared upload. One
 * constructor builds the context from a catalog item and directory, the other takes an existing
 * ItemInfo, and both set ByteLimit and the status text.
 */
using System;
using System.Threading;

public class ThrottledUpload : RemoteUploadBase
{
	protected override void AssignStatus()
	{
		// With cg_ set, the label shows an inclusive range: for example, y=100 and z=50 gives 100
		// to 149.
		string text = this.Context.cg_ ? string.Format(StringTable.a(46708), new object[]
		{
			ItemInfo.c(this.Context.j),
			this.Context.y,
			this.Context.y + this.Context.z - 1L
		}) : ItemInfo.c(this.Context.j);
		if (DateTime.Now < this.startTime)
		{
			this.Status = string.Format(StringTable.a(47069), new object[]
			{
				text,
				this.startTime.ToString(),
				config.b,
				this.Context.k.Label
			});
			return;
		}
		this.Status = string.Format(StringTable.a(47091), new object[]
		{
			text,
			config.b,
			this.Context.k.Label,
			Catalog3.Catalog.e(config.a)
		});
	}

	public System.DateTime Items
	{
		get
		{
			return this.startTime;
		}
	}

	public ThrottledUpload(TaskContext context, CatalogItem item, string directory, DateTime start) : base(context)
	{
		this.Context.j = 0;
		this.startTime = start;
		this.ByteLimit = (item.Size);
		this.Context.m = item.Name;
		string path = FileSystemHelper.CombinePaths(directory, item.Metadata.cl_);
		this.Context.k = new ConfigEntry(path, item.Metadata.cl_, item.Metadata.aeb);
		this.AssignStatus();
	}

	public ThrottledUpload(TaskContext context, ItemInfo info, DateTime start) : base(context)
	{
		this.Context = info;
		this.startTime = start;
		// With cg_ set, the limit is the range size z; otherwise it is n.
		this.ByteLimit = (this.Context.cg_ ? this.Context.z : this.Context.n);
		this.AssignStatus();
	}

	public override bool Execute()
	{
		while (DateTime.Now < this.startTime)
		{
			// Sleeps fn_ minutes at a time and checks the start time again after each pause.
			int num = 60000 * AppSettings2.AppContext.ae.fn_;
			System.Threading.Thread.Sleep(num);
		}
		return base.Execute();
	}

	private DateTime startTime = DateTime.MinValue;
}
