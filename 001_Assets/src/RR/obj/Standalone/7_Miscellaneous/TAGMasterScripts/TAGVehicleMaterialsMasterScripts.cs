using UnityEngine;

#region 1-TAG Vehicles

#region 1.2-TAG Vehicle Tires Masterscript

/// <summary>
/// Manages all TAGSubstanceTire related stuff
/// </summary>
public class TAGSubstanceBikeTire : TAGSubstanceAbstractVehicleRelated { }

/// <summary>
/// Manages all TAGSubstanceTire related stuff
/// </summary>
public class TAGSubstanceCarTire : TAGSubstanceAbstractVehicleRelated { }

#endregion

#region 1.3-TAG Vehicle Metal Masterscript

/// <summary>
/// Manages all TAGSubstanceMetal related stuff
/// </summary>
public class TAGSubstanceMetalVehicle : TAGSubstanceAbstractVehicleRelated { }

#endregion

#region 1.4-TAG Vehicle Motorcycle Masterscript

/// <summary>
/// Manages all TAGSubstanceMetal related stuff
/// </summary>
public class TAGSubstanceMetalMotorcycle : TAGSubstanceAbstractVehicleRelated { }

#endregion

#region 1.5-TAG Vehicle Log Truck Cage Masterscript

/// <summary>
/// Manages all TAGSubstanceMetal related stuff
/// </summary>
public class TAGSubstanceLogTruckCage : TAGSubstanceAbstractVehicleRelated { }

#endregion

#endregion
