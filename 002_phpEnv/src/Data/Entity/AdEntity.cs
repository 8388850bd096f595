/*
 * Plain data holder for one advertisement: its target link, the image location and how the image
 * is stretched.
 */
namespace phpEnv.Data.Entity
{
    public class AdEntity
    {
        #region 广告跳转的网址
        public string Url { get; set; }
        #endregion

        #region 广告图片
        public string ImageUrl { get; set; }
        #endregion

        #region 广告图片的填充效果
        public string ImageStretch { get; set; }
        #endregion
    }
}
