// The world being played: 1, 2 or 3.
public static class World {
    public static int world = 1;
}
