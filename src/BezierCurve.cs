/*
 * Evaluates a Bézier curve of any degree over 2D control points and estimates its arc length.
 * SetPath stores the points and then computes the binomial weights and the length, so it must be
 * called before Interpolate or Length is used.
 */
using UnityEngine;
 
public class BezierCurve
{
    private Vector2[] controlPoints;
    private int[] coefficients;
    private float length;

    public BezierCurve()
    {
    }
    
    public void SetPath(Vector2[] controlPoints)
    {
        this.controlPoints = controlPoints;
        CalculateCoefficients();
        CalculateLength();
    }
    
    public float Length
    {
        get { return length; }
    }
 
    /// <summary>
    /// Fills coefficients[i] with n!/(i!(n-i)!) for degree n, so four control points (n = 3) give
    /// the weights 1, 3, 3, 1.
    /// </summary>
    void CalculateCoefficients()
    {
        coefficients = new int[controlPoints.Length];
        ulong n = (ulong)controlPoints.Length - 1;
        ulong count = (ulong)controlPoints.Length;
        for (ulong i = 0; i < count; i++)
        {
            ulong f = Fac(n);
            ulong i_f = Fac(i);
            ulong n_i_f = Fac(n - i);
            coefficients[i] = (int)(f / (i_f * n_i_f));
        }
    }
 
    private void CalculateLength()
    {
        // Sums chord lengths using 20 steps per control point, so four points step t by 1/80. t is
        // clamped to 1 so that the last chord ends exactly on the final point.
        float dt = 1f / (controlPoints.Length*20);
        float t = 0;
        length = 0;
        while (true)
        {
            Vector2 p = Interpolate(t);
            t += dt;
            if (t > 1)
                t = 1;
            Vector2 np = Interpolate(t);
            length+=(np-p).magnitude;
 
            if (t >= 1)
                break;
        }
    }
    
    public Vector2 Interpolate(float t)
    {
        Vector2 p = Vector2.zero;
        int Cn = controlPoints.Length - 1;
        for (int i = 0; i < controlPoints.Length; i++)
        {
            float upDown = (coefficients[i] * Pow((1 - t), (Cn - i)) * Pow(t, i));
            p += (upDown * controlPoints[i]);
        }
        return p;
    }
 
    float Pow(float x, int y)
    {
        if (y == 0)
            return 1;
        else
        return x * Pow(x, y - 1);
    }
 
    ulong Fac(ulong x)
    {
        if (x == 0)
            return 1;
        else
            return x * Fac(x - 1);
    }
}
