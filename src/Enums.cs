/*
 * The game's small enums, used by the scripts beside this file.
 */
public enum GameMode { gmChallenge, gmRelaxed }

public enum HintArrowDirection { Left, Right, Up, Down }

public enum GeishaSamuraiDialog { Geisha, Samurai }

public enum PowerType { Katana, Dragon, Kunai, Shuriken }

public enum Power_Kunai_Direction { Esquerda, Direita }

public enum PlayerLabelInfo { Level, ExtraMoves, Score, Gold }

/// <summary>Indo: the glow is fading in; Vindo: it is fading out.</summary>
public enum GlowStatus { Indo, Vindo }

public enum BuildingStatus { Waiting, GlowUp, GlowDown }
