/// <summary>
/// Delegate signature that receives one IEntityShape and returns nothing.
/// </summary>
public delegate void CreateShapeFactoryCallback(IEntityShape entityShape);
