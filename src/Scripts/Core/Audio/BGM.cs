/// <summary>
/// 背景音乐，名字即 Resources/Audio/BGM/ 下的音频名
/// </summary>
public enum BGM
{
    homeBGM,
    StageBGM,
}
