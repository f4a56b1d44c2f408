/// <summary>
/// Pairs a ball name with an image string; the constructor sets pumpkinBall false.
/// </summary>
public struct Balls {
    public string ballName;
    public string image;
    public bool pumpkinBall;

    public Balls(string ballName, string image) {
        this.ballName = ballName;
        this.image = image;
        pumpkinBall = false;
    }
}
