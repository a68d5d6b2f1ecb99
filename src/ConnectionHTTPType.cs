/// <summary>
/// Values are implicit and count from 0. Inserting a member shifts every later value, including any
/// stored or serialized ones.
/// </summary>
[System.Serializable]
public enum ConnectionHTTPType
{
    /// <summary>
    /// 快速注册-发送手机号验证码
    /// </summary>
    EvroTixFastRegisterSendPhoneCode,
    /// <summary>
    /// 快速注册
    /// </summary>
    EvroTixFastRegister,
    /// <summary>
    /// 普通注册-发送手机号验证码
    /// </summary>
    EvroTixNormalRegisterSendPhoneCode,
    /// <summary>
    /// 普通注册-完成注册
    /// </summary>
    EvroTixNormalRegister,
    /// <summary>
    /// 改绑手机-发送手机号验证码
    /// </summary>
    EvroTixBindPhoneSendPhoneCode,
    /// <summary>
    /// This member has no summary. Its value is 5, between the bind-phone and bind-status codes.
    /// </summary>
    EvroTixSMSLoginSendPhoneCode,
    /// <summary>
    /// 获取取绑定状态
    /// </summary>
    EvroTixGetBindPhoneStatus,
    /// <summary>
    /// 绑定手机
    /// </summary>
    EvroTixBindPhone,
    /// <summary>
    /// 获取充值单号
    /// </summary>
    EvroTixGetPayOrder,
    /// <summary>
    /// 改密验证码
    /// </summary>
    EvroTixModifyLoginPassword,
    /// <summary>
    /// 改二级密码
    /// </summary>
    EvroTixModifySceondPassword,
    /// <summary>
    /// 找回密码
    /// </summary>
    EvroTixResetPassword,
    /// <summary>
    /// EvroTixIosPayCheck
    /// </summary>
    EvroTixIosPayCheck,
    /// <summary>
    /// EvroTixIosPayMoney
    /// </summary>
    EvroTixIosPayMoney,
    /// <summary>
    /// EvroTixTencentCheck
    /// </summary>
    EvroTixTencentCheck,
    /// <summary>
    /// EvroTixUnionGoodsGetStatus
    /// </summary>
    EvroTixUnionGoodsGetStatus,
    /// <summary>
    /// EvroTixUnionGoodsGetGoods
    /// </summary>
    EvroTixUnionGoodsGetGoods,
    /// <summary>
    /// EvroTixUnionGoodsGetOrder
    /// </summary>
    EvroTixUnionGoodsGetOrder,
    /// <summary>
    /// EvroTixLoginFromMobile
    /// </summary>
    EvroTixLoginFromMobile,
    /// <summary>
    /// EvroTixLoginNotice
    /// </summary>
    EvroTixLoginNotice,
    /// <summary>
    /// 发送手机验证码流程
    /// </summary>
    SendPhoneCode,
    /// <summary>
    /// 快速注册流程
    /// </summary>
    RegisterFast,
    /// <summary>
    /// 正常注册
    /// </summary>
    RegisterNormal,
    /// <summary>
    /// 登录
    /// </summary>
    Login,
    /// <summary>
    /// 登录-PC
    /// </summary>
    LoginPC,
    /// <summary>
    /// SollaRenGetAuth is 25, counting from EvroTixFastRegisterSendPhoneCode at 0.
    /// </summary>
    SollaRenGetAuth,
    SollaRenQueryAuth,
    SollaRenIosPayMoney,
    /// <summary>
    /// GetOnlineSetting is 28 and GetOnlineVersion is 29. Three more members follow, up to 32.
    /// </summary>
    GetOnlineSetting,
    GetOnlineVersion,
    /// <summary>
    /// EvroTixIDVerify
    /// </summary>
    EvroTixIDVerify,
    /// <summary>
    /// EvroTixIDVerifySubmit
    /// </summary>
    EvroTixIDVerifySubmit,
    /// <summary>
    /// EvroTixYKBindSendPhoneCode
    /// </summary>
    EvroTixYKBindSendPhoneCode
}
