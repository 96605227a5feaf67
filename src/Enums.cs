public enum BuildType { Generator }

public enum ToolType { Hammer, Screwdriver, Wrench, Chisel, Pickaxe, Shovel }

public enum WeaponType { Poke, Sword, Blaster }
