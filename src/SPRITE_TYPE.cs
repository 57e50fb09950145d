
/// <summary>
/// BaseSprite.m_spriteType の値（0 = 通常のスプライト、1 = メッシュ：GameQuad / GameBitLabel）
/// </summary>
public class SPRITE_TYPE
{
	public const int Mash = 1;
}
