namespace AndroidApp4.Model
{
    internal enum ResultCode
    {
        resSuccess,  //Thông tin hợp lệ
        resFailed    // thông tin không hợp lệ
    }


    public enum MATCH_LEVEL
    {
        Normal, //thường
        Good,   //tốt
        Super   //siêu phẩm
    }
}
