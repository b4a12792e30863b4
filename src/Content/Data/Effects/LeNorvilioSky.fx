// Sky dome: the dome's texture, unlit, at its texture coordinates.
float4x4 xWorld;
float4x4 xView;
float4x4 xProjection;
Texture xTexture;

sampler TextureSampler = sampler_state { texture = <xTexture>; magfilter = LINEAR; minfilter = LINEAR; mipfilter = LINEAR; AddressU = mirror; AddressV = mirror; };

struct SkyVertexToPixel
{
    float4 Position : POSITION;
    float2 TexCoords : TEXCOORD0;
};

SkyVertexToPixel TexturedVS(float4 inPosition : POSITION, float2 inTexCoords : TEXCOORD0)
{
    SkyVertexToPixel output;
    output.Position = mul(mul(mul(inPosition, xWorld), xView), xProjection);
    output.TexCoords = inTexCoords;
    return output;
}

float4 TexturedPS(SkyVertexToPixel input) : COLOR0
{
    return tex2D(TextureSampler, input.TexCoords);
}

technique Textured
{
    pass Pass0
    {
        VertexShader = compile vs_2_0 TexturedVS();
        PixelShader = compile ps_2_0 TexturedPS();
    }
}
