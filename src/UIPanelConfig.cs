/*
 * Plain record of one UI panel's resource, area, level and animation settings.
 */
using UnityEngine;

public class UIPanelConfig
{
	public string _res_name;
	public EUIResID _resID;
	public EUIArea _area_occupy;
	public EUILevel _panel_level;
	public EUIAnimOpen _anim_open;
	public EUIAnimClose _anim_close;
	public float _anim_open_time;
	public float _anim_close_time;
    /// <summary>
    /// Both background flags start false unless set.
    /// </summary>
    public bool collider_backgroud = false;

    public bool backgroud_close_collision = false;
}
