/*
 * Adds to program details a container code, a link value inside that container, and the
 * container's window type, which defaults to Recommendpage.
 */
using UnityEngine;
using LitJson;

public class FilmDetailData : ProgramDetails
{
    public string ContainerCode;

    public string linkValueInContainer;


    public ShopWindowType ContainerStype = ShopWindowType.Recommendpage;
}
