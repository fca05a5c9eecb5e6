/*
 * Plain holder of install attribution fields. A new instance starts with both campaign id fields
 * empty and the other fields null.
 */
using System;

public class AFConversionEntity
{
    public String install_time;
    public String media_source;
    public String af_status;
    public String af_tranid;
    public String campaign_id;
    public String af_c_id;
    public String campaign;

    public AFConversionEntity()
    {      
        campaign_id = String.Empty;
        af_c_id = String.Empty;
    }
}
