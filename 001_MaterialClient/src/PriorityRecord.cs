/// <summary>
/// Holds a priority and a sequence number, both zero until set, through plain accessors; GetTag
/// always returns the byte 4.
/// </summary>
internal sealed class PriorityRecord : ByteTagBase
{
    private int priority;

    private int sequence;

    public int GetPriority()
    {
        return this.priority;
    }

    public void SetPriority(int value)
    {
        this.priority = value;
    }

    public int GetSequence()
    {
        return this.sequence;
    }

    public void SetSequence(int value)
    {
        this.sequence = value;
    }

    public override byte GetTag()
    {
        return 4;
    }
}
