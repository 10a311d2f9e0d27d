/*
 * Evaluates a quadratic Bezier curve from a start, a middle control and an end point, and builds a
 * middle control point by pushing an interpolated point along a height vector.
 */
using UnityEngine;

public class Bezier
{
    public Vector3 startNode;
    public Vector3 endNode;
    public Vector3 middleNode;
    
    /// <summary>
    /// 求贝塞尔曲线上的一点
    /// </summary>
    /// <param name="bezierWeight">已经走的距离的所占的比重</param>
    /// <returns>曲线上一点的位置</returns>
    public Vector3 PointOnBezier(float bezierWeight)
    {
        bezierWeight = Mathf.Clamp01(bezierWeight);
        Vector3 bezierPoint = Vector3.zero;
        // Bernstein form (1-t)²·start + 2t(1-t)·middle + t²·end; for example, t = 0.5 weights them
        // 0.25, 0.5 and 0.25.
        bezierPoint.x = startNode.x * (1 - bezierWeight) * (1 - bezierWeight) + endNode.x * bezierWeight * bezierWeight + middleNode.x * 2 * bezierWeight * (1 - bezierWeight);
        bezierPoint.y = startNode.y * (1 - bezierWeight) * (1 - bezierWeight) + endNode.y * bezierWeight * bezierWeight + middleNode.y * 2 * bezierWeight * (1 - bezierWeight);
        bezierPoint.z = startNode.z * (1 - bezierWeight) * (1 - bezierWeight) + endNode.z * bezierWeight * bezierWeight + middleNode.z * 2 * bezierWeight * (1 - bezierWeight);
        return bezierPoint;
    }
    
    /// <param name="height">高的向量</param>
    public Vector3 CouculateMiddle(Vector3 height ,float percent)
    {
        percent = Mathf.Clamp01(percent);
        float backPercent = 1 - percent;
        // Straight-line point at percent of the way from startNode to endNode.
        Vector3 oriMiddle = new Vector3(startNode.x * backPercent + endNode.x * percent, startNode.y * backPercent + endNode.y * percent, startNode.z * backPercent + endNode.z * percent);
        Vector3 newMid = new Vector3(oriMiddle.x,oriMiddle.y,oriMiddle.z)- height;
        float newLong = Vector3.Distance(newMid,endNode);
        // Example: start (0,0,0), end (4,0,0), height (0,1,0), percent 0.5 gives oriMiddle
        // (2,0,0), newMid (2,-1,0), newLong √5 ≈ 2.236, heMul ≈ 0.447, result ≈ (2,0.447,0).
        float heMul = height.magnitude*height.magnitude/newLong;
        return new Vector3(oriMiddle.x + heMul*height.x,oriMiddle.y + height.y*heMul, oriMiddle.z + height.z * heMul);
    }
}
