using UnityEngine;

/* These helper classes are made to make it harder for cheaters to change data in memory.
 * Each time the value is needed it's calculated. The offset that is used in the calculation
 * depends on the frame count at the time the value was set.
 */
public struct SafeBoolean
{
    private int modValue;
    private int offset;

    public bool Value
    {
        get
        {
            return modValue - offset > 0;
        }
        set
        {
            // Each write rebuilds offset from the frame count and the old offset; e.g. frame 100,
            // offset 0 gives offset 100, and true stores 101.
            modValue = (value ? 1 : 0) + (offset = Time.frameCount - offset);
        }
    }
};

public struct SafeInt
{
    private int modValue;
    private int offset;

    public int Value
    {
        get
        {
            return modValue - offset;
        }
        set
        {
            // E.g. frame 10, offset 0 gives offset 40, so 5 is stored as 45.
            modValue = value + (offset = (Time.frameCount - offset) << 2);
        }
    }
};

public struct SafeFloat
{
    private float modValue;
    private float offset;

    public float Value
    {
        get
        {
            return modValue - offset;
        }
        set
        {
            // E.g. frame 500, offset 0 gives offset 1.0; float rounding can make the read value
            // differ slightly from the one written.
            modValue = value + (offset = (0.001f * ((Time.frameCount << 1) - offset)));
        }
    }
};
