// Stand-in for 2D Toolkit's tk2dSprite and tk2dSlicedSprite: plain sprites, see tk2dBaseSprite.
public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
}
