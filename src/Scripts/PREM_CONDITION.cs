// gold mode conditions: gold_mode_00_gem (location), gold_mode_01_gem (age)
public enum PREM_CONDITION { GM_MAX = 2 }
