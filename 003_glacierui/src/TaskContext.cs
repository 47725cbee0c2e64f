/// <summary>
/// Stores two strings as UTF-8 byte arrays and decodes them again on every read. Both setters
/// ignore a null or empty value and keep whatever was stored before. When nothing is stored,
/// Primary reads as Catalog3.Catalog.DefaultRegionName and Secondary reads as string.Empty.
/// Equality, hashing and ToString all work on the decoded strings. Subclasses such as EntryResult
/// therefore compare equal whenever these two strings match, whatever their other fields hold.
/// </summary>
public class TaskContext
{
	private static System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();

	private byte[] primaryBytes;

	private byte[] secondaryBytes;

	public string Primary
	{
		get
		{
			string result;
			if (this.primaryBytes != null && this.primaryBytes.Length != 0)
			{
				result = TaskContext.encoding.GetString(this.primaryBytes);
			}
			else
			{
				result = Catalog3.Catalog.DefaultRegionName;
			}
			return result;
		}
		set
		{
			if (!string.IsNullOrEmpty(value))
			{
				this.primaryBytes = TaskContext.encoding.GetBytes(value);
			}
		}
	}

	public string Secondary
	{
		get
		{
			string result;
			if (this.secondaryBytes != null && this.secondaryBytes.Length != 0)
			{
				result = TaskContext.encoding.GetString(this.secondaryBytes);
			}
			else
			{
				result = string.Empty;
			}
			return result;
		}
		set
		{
			if (!string.IsNullOrEmpty(value))
			{
				this.secondaryBytes = TaskContext.encoding.GetBytes(value);
			}
		}
	}

	public TaskContext(string primary)
	{
		// Even a null or empty argument leaves Primary readable, because the getter falls back to
		// the default name.
		this.Primary = primary;
	}

	public TaskContext(string primary, string secondary)
	{
		this.Primary = primary;
		this.Secondary = secondary;
	}

	public TaskContext(PageModel page)
	{
		// The copy goes through the getters, so a page with no stored Primary passes the default
		// name, and this instance stores it explicitly.
		this.Primary = page.Primary;
		this.Secondary = page.Secondary;
	}

	public override bool Equals(object obj)
	{
		bool result;
		if (obj == null)
		{
			result = false;
		}
		else
		{
			// A non-null object that is not a TaskContext makes this cast throw
			// InvalidCastException instead of returning false.
			TaskContext taskContext = (TaskContext)obj;
			result = (this.Primary == taskContext.Primary && this.Secondary == taskContext.Secondary);
		}
		return result;
	}

	public override int GetHashCode()
	{
		// This hash stays consistent with Equals because it uses the same two decoded strings. If
		// the sum overflows, it wraps in the default unchecked context.
		return this.Primary.GetHashCode() + this.Secondary.GetHashCode();
	}

	public static bool operator ==(TaskContext left, TaskContext right)
	{
		bool result;
		// ReferenceEquals is used here because calling == on left would recurse into this
		// operator.
		if (object.ReferenceEquals(left, null))
		{
			result = object.ReferenceEquals(right, null);
		}
		else
		{
			result = left.Equals(right);
		}
		return result;
	}

	public static bool operator !=(TaskContext left, TaskContext right)
	{
		return !(left == right);
	}

	public override string ToString()
	{
		return string.Format(StringTable.a(132), this.Secondary, this.Primary);
	}
}
