/// <summary>
/// Two enums: the three constraint axes X, Y and Z, and two shapes, Cube and Sphere.
/// </summary>
public enum ConstraintAxis { X, Y, Z }

public enum Shape { Cube, Sphere }
