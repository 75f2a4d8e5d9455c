public enum GAME_MODE_TYPE { GOLD = 1 }
