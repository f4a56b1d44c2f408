/*
 * Static geometry and path helpers. GetSteps stores a quadratic Bezier's control points and
 * derived coefficients in static fields, and getAnchorPoint reads those fields, so GetSteps must
 * run first for the curve in use. getAnchorPoint combines Length, speed and InvertLength to sample
 * points that are evenly spaced by distance, not by parameter. The remaining methods are
 * independent: a segment intersection test, the screen aspect ratio, and walks through a
 * LevelPath's ball list that collect contiguous chains.
 */
using System.Collections.Generic;
using UnityEngine;

public class Maths :  MonoBehaviour {


    /// <summary>
    /// Shared curve state written by GetSteps; only x and y of the control points are used.
    /// </summary>
    static Vector3 p0,p1,p2;
    static float step,ax,ay,bx,by,A,B,C,total_length;
    /// <summary>
    /// Magnitude of the curve's derivative at t, the square root of A·t²+B·t+C.
    /// </summary>
    static float speed(float t){
        return Mathf.Sqrt(A * t * t + B * t + C);
    }
    /// <summary>
    /// Closed-form arc length from 0 to t; Length(1) is the whole curve, and speed is its
    /// derivative.
    /// </summary>
    static float Length(float t){
        float u = Mathf.Sqrt(C + t * (B + A * t));
        float v = 2 * A * t * u + B * (u - Mathf.Sqrt(C));
        float w = Mathf.Log(B + 2 * Mathf.Sqrt(A) * Mathf.Sqrt(C));
        float y = Mathf.Log(B + 2 * A * t + 2 * Mathf.Sqrt(A) * u);
        float x = 2 * Mathf.Sqrt(A) * v;
        float z = (B * B - 4 * A * C) * (w - y);
        return (x + z) / (8 * Mathf.Pow(A, 1.5f));
    }
    /// <summary>
    /// Newton's method for Length(x) = L starting at t: it stops once a step moves less than
    /// 0.000001, or after 22 passes (once n exceeds 20).
    /// </summary>
    private static float InvertLength(float t,float L){
            float x0=t,x1;
            x1 = x0 - (Length(x0)-L)/speed(x0);
            int n=0;
            while(true){
                x1 = x0 - (Length(x0)-L)/speed(x0);
                if (Mathf.Abs(x0-x1)<0.000001||n>20)
                    break;
                x0 = x1;
                n++;
            }
            return x1;
    }

    public static float GetSteps(Vector3 p0in,Vector3 p1in, Vector3 p2in,float speed){
        p0=p0in;p1=p1in;p2=p2in;
         // With a = p0−2p1+p2 and b = 2(p1−p0), the derivative is 2a·t+b.
         ax = p0.x - 2 * p1.x + p2.x;
         ay = p0.y - 2 * p1.y + p2.y;
         bx = 2 * p1.x - 2 * p0.x;
         by = 2 * p1.y - 2 * p0.y;
         // |2a·t+b|² expands to A·t²+B·t+C.
         A = 4 * (ax * ax + ay * ay);
         B = 4 * (ax * bx + ay * by);
         C = bx * bx + by * by;
        total_length = Length(1);
         // Rounds length/speed to the nearest whole step, with exact halves rounding down: a
         // length of 11 at speed 3 gives floor 3 and remainder 2 > 1.5, so 4 steps; a length of 10
         // gives remainder 1, so 3 steps.
         step = Mathf.Floor(total_length/speed);
         if(total_length%speed>speed/2)step+=1;
         return step;
    }

    public static float[] getAnchorPoint(float nIndex){
        if(nIndex>=0 && nIndex <= step)
        {
            // The anchor's target is this fraction of the total length; t is only Newton's
            // starting guess.
            float t = nIndex/step;
            float y = t*total_length;
            t = InvertLength(t,y);

            float cx1 = (1-t)*(1-t)*p0.x+2*(1-t)*t*p1.x+t*t*p2.x;
            float cy1 = (1-t)*(1-t)*p0.y+2*(1-t)*t*p1.y+t*t*p2.y;                        

            // The segment between these de Casteljau points is tangent at t, so the angle gives
            // the direction of travel in degrees.
            Vector3 firstPoint = new Vector3((1 - t) * p0.x + t * p1.x, (1 - t) * p0.y + t * p1.y);
            Vector3 secondPoint = new Vector3((1 - t) * p1.x + t * p2.x, (1 - t) * p1.y + t * p2.y);
            float dx = secondPoint.x - firstPoint.x;
            float dy = secondPoint.y- firstPoint.y;
            float rdangle = Mathf.Atan2(dy,dx);
            float degreeAngle = rdangle * 180/Mathf.PI;

            return new float[3]{cx1,cy1,degreeAngle};
        }
        // An empty array marks nIndex outside 0..step, so callers must check its length.
        return new float[0];
    }

    public static Vector2 Bezier(float t, Vector2 a, Vector2 b, Vector2 c)
        {
            // Vector2.Lerp clamps t to 0..1.
            var ab = Vector2.Lerp(a, b, t);
            var bc = Vector2.Lerp(b, c, t);
            return Vector2.Lerp(ab, bc, t);
        }

    public static bool LineSegmentIntersection(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
     {
        Vector2 v1 = p2 - p1;
        Vector2 v2 = p3 - p4;
        Vector2 v3 = p1 - p3;
        float angle = v2.y * v3.x - v2.x * v3.y;
        float angle2 = v1.y * v2.x - v1.x * v2.y;
        float angle3 = v1.x * v3.y - v1.y * v3.x;
        float quicktest = v1.y * v2.x - v1.x * v2.y;
        bool found = true;
        // angle2 and quicktest are the same cross product; zero means parallel or collinear
        // segments, reported as no intersection.
        if(angle2 == 0 || quicktest == 0)
        {
            found = false;
        }
        else
{
            // angle/angle2 is the hit's position along p1→p2, and it must lie in 0..1 inclusive;
            // the comparisons flip with the denominator's sign.
            if (angle2 > 0)
            {
                if (angle < 0 || angle > angle2)
                {
                    found = false;
                }
            }
            else
            {
                if (angle > 0 || angle < angle2)
                {
                    found = false;
                }
            }
            // The same range check for angle3, giving the position along p3→p4.
            if (found == true && quicktest > 0)
            {
                if (angle3 < 0 || angle3 > quicktest)
                {
                    found = false;
                }
            }
            else if (angle3 > 0 || angle3 < quicktest)
            {
                found = false;
            }

        }

        return found;
        }

    public static float GetDubleRadiusOfBall(){
        return 0.64f;
    }

    public static float GetAspectRatio(){
        // The casts avoid integer division: 1920×1080 gives about 1.78.
        return (float)Screen.width/(float)Screen.height;
    }

    public static List<Ball> GetListOfBallsToHole(LevelPath levelPath, int index){
        List<Ball> ballChainToHole = new List<Ball>();
        // Walks toward index 0, starting with the ball at index; a gap larger than the ball size
        // in path steps plus the per-move speed ends the chain after adding ball i, and break
        // skips the second Add.
        for(int i = index; i >=0 ; i--){
            if(i != 0){
                if(levelPath.listOfAllBallsInPath[i-1].positionInPath - levelPath.listOfAllBallsInPath[i].positionInPath >  (int)Mathf.Round(GetDubleRadiusOfBall()/GameSettings.lengthOfOneStepInPath) + MetaData.speedOfBallInPath){
                    ballChainToHole.Add(levelPath.listOfAllBallsInPath[i]);
                    break;
                }
            }
            ballChainToHole.Add(levelPath.listOfAllBallsInPath[i]);
        }
        return ballChainToHole;
    }

    public static List<Ball> GetListOfBallsToStart(LevelPath levelPath, int index){
        List<Ball> ballChainToHole = new List<Ball>();
        // Mirror walk toward the list's end, comparing each ball with the next one.
        for(int i = index; i < levelPath.listOfAllBallsInPath.Count; i++){
            if(i != levelPath.listOfAllBallsInPath.Count-1){
                if(levelPath.listOfAllBallsInPath[i].positionInPath - levelPath.listOfAllBallsInPath[i+1].positionInPath >  (int)Mathf.Round(GetDubleRadiusOfBall()/GameSettings.lengthOfOneStepInPath) + MetaData.speedOfBallInPath){
                    ballChainToHole.Add(levelPath.listOfAllBallsInPath[i]);
                    break;
                }
            }
            ballChainToHole.Add(levelPath.listOfAllBallsInPath[i]);
            
        }
        return ballChainToHole;
    }

}
