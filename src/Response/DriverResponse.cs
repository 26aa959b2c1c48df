using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace VelraTro.Security.Hardware.LorviTix.Response
{
    /// <summary>
    /// 司机响应
    /// </summary>
    public class DriverResponse : BaseResponse<GetDriver>
    {
        /// <summary>
        /// Defaults the timestamp to the local time now.
        /// </summary>
        public DriverResponse() : this(DateTime.Now)
        {
        }

        /// <summary>
        /// The timestamp is ToTicks divided by 1000; if ToTicks yields milliseconds,
        /// 1,700,000,000,000 becomes 1,700,000,000 seconds.
        /// </summary>
        public DriverResponse(DateTime datetime) => Params = new GetDriver { Timestamp = datetime.ToTicks() / 1000 };

        public override string Method => "getPersonsByPage";
    }

    /// <summary>
    /// Page of operators sent in reply to getPersonsByPage, along with the timestamp.
    /// </summary>
    public class GetDriver : GetTimestamp
    {
        /// <summary>
        /// 人员数
        /// </summary>
        public int PersonCount { get; set; }

        /// <summary>
        /// 人员记录集合
        /// </summary>
        public IEnumerable<Person> Persons { get; set; }
    }

    /// <summary>
    /// 人员
    /// </summary>
    public class Person
    {
        /// <summary>
        /// 人员 ID，长度不超过 32 位
        /// </summary>
        public string PersonID { get; set; }

        /// <summary>
        /// 人员姓名
        /// </summary>
        public string PersonName { get; set; }

        /// <summary>
        /// 人脸图片Blob 格式数据经过 Base64 编码而成。
        /// 首字节为图片格式码，0x00 为 JPEG 有损，
        /// 长度不超过 32KB
        /// </summary>
        public string PersonPicture { get; set; }

        /// <summary>
        /// 身份证号，当前端未下发身份证号时无该字段
        /// </summary>
        public string IDCardNo { get; set; }

        /// <summary>
        /// 性别 0 男，1 女
        /// </summary>
        public int Gender { get; set; }
    }
}
